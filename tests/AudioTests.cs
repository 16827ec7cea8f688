using System;
using UnityEngine;
using Xunit;

// Audio rules: AudioManger through PlayerData's settings and the audio toolkit, as the game reaches it.
public class AudioTests
{
    static int Playing(string id)
    {
        return AudioController.GetPlayingAudioObjectsCount(id);
    }

    [Fact]
    public void AudioRules_LimitsSettingsVolumesPauseAndExceptList()
    {
        // The container is created once and kept across the scene load; Born starts the game music.
        AudioManger audio = AudioManger.Instance;
        TestScene.Start(1, 101);
        Assert.True(audio != null && AudioManger.AudioPool != null);
        Assert.Same(audio, AudioManger.Instance);
        Assert.Equal("AudioContainer", AudioManger.AudioPool.name);
        Assert.Equal("GameBackground", AudioController.CurrentMusic);

        // Copy limits: 3 of one id, 1 of the once-at-a-time ids and of the zombie ids the overload builds.
        audio.StopAllSound();
        for (int i = 0; i < 5; i++)
        {
            audio.PlaySound(AudioManger.SoundName.ButtonClick);
            audio.PlaySound(AudioManger.SoundName.Hurt);
            audio.PlaySound(AudioManger.SoundName.ZombieShow, ZombieType.Zombie3);
            audio.PlaySound(AudioManger.SoundName.ZombieAttack, ZombieType.Zombie11, 0.5f);
        }
        Assert.Equal(3, Playing("ButtonClick"));
        Assert.Equal(1, Playing("Hurt"));
        Assert.Equal(1, Playing("Zombie3Show"));
        Assert.Equal(1, Playing("Zombie11Attack"));
        audio.PlaySoundByName("");
        Assert.Throws<ArgumentException>(() => audio.PlaySoundByName("Turnplate"));
        Assert.Throws<ArgumentException>(() => audio.PlaySoundByName("buttonClick"));

        // Pause and unpause of sound and of all.
        audio.PauseSound();
        Assert.Equal(0, Playing("ButtonClick"));
        Assert.Equal(1, Playing("GameBackground"));
        audio.UnPauseSound();
        Assert.Equal(3, Playing("ButtonClick"));
        audio.PauseAll();
        Assert.Equal(0, Playing("ButtonClick") + Playing("GameBackground"));
        audio.UnPauseAll();
        Assert.Equal(4, Playing("ButtonClick") + Playing("GameBackground"));

        // Settings off: sound neither plays nor stops; music off starts no music.
        PlayerPrefs.SetInt("SoundState", 0);
        PlayerPrefs.SetInt("MusicState", 0);
        audio.PlaySound(AudioManger.SoundName.Star);
        audio.StopSound(AudioManger.SoundName.ButtonClick);
        audio.PlayMusic(AudioManger.MusicName.UIBackground);
        Assert.Equal(0, Playing("Star"));
        Assert.Equal(3, Playing("ButtonClick"));
        Assert.Equal("GameBackground", AudioController.CurrentMusic);
        PlayerPrefs.SetInt("SoundState", 1);
        PlayerPrefs.SetInt("MusicState", 1);

        // Volumes set the category and are saved in PlayerData.
        audio.MusicVolume = 0.3f;
        audio.SoundVolume = 0.6f;
        Assert.Equal(0.3f, audio.MusicVolume);
        Assert.Equal(0.6f, AudioController.GetCategory("Sound").Volume);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("MusicVolume", 1f));
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("SoundVolume", 1f));
        audio.MusicVolume = audio.SoundVolume = 1f;

        // The except list keeps its six ids (and the music); every other sound stops.
        string[] kept = { "ButtonClick", "CloseBtClick", "Win", "WinCheer", "CashMachine", "ArmShouQiang" };
        foreach (string id in kept) audio.PlaySoundByName(id);
        audio.PlaySound(AudioManger.SoundName.Star);
        audio.StopAllSoundExceptSomeSounds();
        foreach (string id in kept) Assert.True(Playing(id) >= 1, id);
        Assert.Equal(0, Playing("Star") + Playing("Hurt") + Playing("Zombie3Show"));
        Assert.Equal(1, Playing("GameBackground"));
    }
}
