/*
 * Wraps the AudioController audio system in a lazily created singleton that plays, stops and
 * pauses music and sound effects by string id. The Instance getter loads the AudioContainer prefab
 * from Resources, keeps it across scene loads, attaches this component to it, and fills a static
 * list of ids that may have only one copy playing at a time. Enum member names double as audio ids
 * through ToString, so the public overloads funnel into private string-based methods that check
 * the player's sound or music switch in PlayerData first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AudioManger : MonoBehaviour {
    /// <summary>
    /// Ids here are refused while any copy is already playing; the list is filled only by the
    /// Instance getter, so it stays empty until Instance is first read.
    /// </summary>
    private static List<string> audioOnceSameTime = new List<string>();

    /// <summary>
    /// Member names are used as audio ids through ToString, so renaming a member changes which
    /// audio entry it plays.
    /// </summary>
    public enum MusicName {
        UIBackground,
        GameBackground,
    }
    /// <summary>
    /// As with MusicName, each name is sent to AudioController as the audio id, so a rename must
    /// match an audio entry of the same name.
    /// </summary>
    public enum SoundName
    {
        ButtonClick,
        CloseBtClick,
        AotemanChudai,
        AotemanAisi,
        AotemanSaiwen,
        AotemanTailuo,
        AotemanMother,

        AotemanChudaiShow,
        AotemanAisiShow,
        AotemanSaiwenShow,
        AotemanTailuoShow,
        AotemanMotherShow,

        AotemanKuizeng,
        AotemanXiongdi,
        AotemanXueping,
        AotemanDiaokeng,
        AotemanDeath,
        UpgredeUi,
        UpgredeMidLevel,
        UpgredeMaxLevel,
        UpgredeWeapon,
        CashMachine,
        CoinCollision,
        Lose,
        Star,
        WinCheer,
        Win,
        GetCoin,
        GetScore,
        Hurt,
        Dead,
        CompleteLevel,
        CountDown,

        ZombieShow,                 // 僵尸出现特殊音效
        ZombieAttack,               // 僵尸攻击声
        ZombieAttackFail,           // 僵尸攻击敞开的窗户被击毙的声音

        BloodBottle,
        ProtectShield,
        FlyBomb,
        BulletTime,
        PowerBottle,
        GetArm,

        ArmShouQiang,               // 手枪射击声
        ArmChongFengQiang,
        ArmShuangQiang,
        ArmFeiDanQiangShoot,
        ArmFeiDanQiang,
        ArmLaser,
        ArmKuangBao,


        BeginGame,
        ZombieDead,                // 使用枪杀死敌人的声音
        ZombieHurt,                 // 射击敌人的声音
        BuyBullet,

        Warning,
        FirstAttack,
        SeconedAttack,

        AotemanChudaiAttack,
        AotemanAisiAttack,
        AotemanSaiwenAttack,
        AotemanTailuoAttack,
        AotemanMotherAttack,

        AotemanChudaiSkill1,
        AotemanChudaiSkill2,
        AotemanChudaiSkill3,

        
        AotemanAisiSkill1,
        AotemanAisiSkill2,
        AotemanAisiSkill3,

        AotemanSaiwenSkill1,
        AotemanSaiwenSkill2,
        AotemanSaiwenSkill3,

        
        AotemanTailuoSkill1,
        AotemanTailuoSkill2,
        AotemanTailuoSkill3,

      
        AotemanMotherSkill1,
        AotemanMotherSkill2,
        AotemanMotherSkill3,

        AotemanChudaiSkill1Sound,
        AotemanChudaiSkill2Sound,
        AotemanChudaiSkill3Sound,


        AotemanAisiSkill1Sound,
        AotemanAisiSkill2Sound,
        AotemanAisiSkill3Sound,

        AotemanSaiwenSkill1Sound,
        AotemanSaiwenSkill2Sound,
        AotemanSaiwenSkill3Sound,


        AotemanTailuoSkill1Sound,
        AotemanTailuoSkill2Sound,
        AotemanTailuoSkill3Sound,


        AotemanMotherSkill1Sound,
        AotemanMotherSkill2Sound,
        AotemanMotherSkill3Sound,

        AotemanChudaiHurt,
        AotemanAisiHurt,
        AotemanSaiwenHurt,
        AotemanTailuoHurt,
        AotemanMotherHurt,
    }

    /// <summary>
    /// Played sounds and music are parented to this object's transform; it is assigned only inside
    /// the Instance getter, so PlaySound and PlayMusic rely on Instance having been read first.
    /// </summary>
    public static GameObject AudioPool;
    private static AudioManger instance = null;
    public static AudioManger Instance
    {
        get
        {
            if (instance == null)
            {
                AudioPool = GameObject.Instantiate(Resources.Load("Audio/AudioContainer")) as GameObject;
                AudioPool.name = "AudioContainer";
                AudioPool.SetActive(true);
                GameObject.DontDestroyOnLoad(AudioPool);
                instance = AudioPool.AddComponent<AudioManger>();

                // Values 1 to 11 of ZombieType are cast and suffixed, so each value gives two ids,
                // "<name>Show" and "<name>Attack"; value 0 is skipped, and a value with no member
                // turns into its digits, such as "7Show".
                for (int iZombieType = 1; iZombieType < 12; ++iZombieType)
                {
                    audioOnceSameTime.Add(((ZombieType)iZombieType).ToString() + "Show");
                    audioOnceSameTime.Add(((ZombieType)iZombieType).ToString() + "Attack");
                }

                audioOnceSameTime.Add(SoundName.Hurt.ToString());
                audioOnceSameTime.Add(SoundName.AotemanChudaiHurt.ToString());
                audioOnceSameTime.Add(SoundName.AotemanAisiHurt.ToString());
                audioOnceSameTime.Add(SoundName.AotemanMotherHurt.ToString());
                audioOnceSameTime.Add(SoundName.AotemanSaiwenHurt.ToString());
                audioOnceSameTime.Add(SoundName.AotemanTailuoHurt.ToString());
                audioOnceSameTime.Add(SoundName.Dead.ToString());
                audioOnceSameTime.Add(SoundName.ArmFeiDanQiang.ToString());
                audioOnceSameTime.Add(SoundName.ArmLaser.ToString());
                audioOnceSameTime.Add(SoundName.ZombieDead.ToString());
                audioOnceSameTime.Add(SoundName.ZombieHurt.ToString());
            }
            return instance;
        }
    }

    public float MusicVolume
    {
        get
        {
            return AudioController.GetCategory("Music").Volume;
        }
        set
        {
            AudioController.GetCategory("Music").Volume = value;

            // Saving into PlayerData as well as setting the category keeps the choice beyond the
            // live controller.
            SingletonBase<PlayerData>.Instance.SetMusicVolume(value);
        }
    }

    public float SoundVolume
    {
        get
        {
            return AudioController.GetCategory("Sound").Volume;
        }
        set
        {
            AudioController.GetCategory("Sound").Volume = value;
            SingletonBase<PlayerData>.Instance.SetSoundVolume(value);
        }
    }

    /// <summary>
    /// Cap on how many copies of one id may play at once, checked in PlaySound.
    /// </summary>
    private int MaxSoundNum = 3;

    private int GetPlayingAudioNumber(string audioId)
    {
        return AudioController.GetPlayingAudioObjectsCount(audioId, false);
    }

    private void PlaySound(string audioId, float volumn = 1.0f, float delay = 0)
    {
        if (!SingletonBase<PlayerData>.Instance.GetSoundState())
        {
            return;
        }
        // A fourth "GetCoin" request is dropped while three copies play; only "Turnplate" ignores
        // this cap.
        if (GetPlayingAudioNumber(audioId) >= MaxSoundNum && audioId.CompareTo("Turnplate") != 0)
        {
            // 同种类的声音最多只允许存在3份，超过不允许播放
            return;
        }

        // For listed ids a single playing copy is enough to block another, so these never overlap,
        // and the check runs after the cap check.
        if (audioOnceSameTime.Contains(audioId) && GetPlayingAudioNumber(audioId) >= 1)
        {
            return;
        }

        AudioController.Play(audioId, AudioPool.transform, volumn, delay, 0.0f);
    }
    private void StopSound(string audioId)
    {
        // Stopping is skipped as well while sound is switched off, so sounds still playing when it
        // was turned off are left running.
        if (!SingletonBase<PlayerData>.Instance.GetSoundState())
        {
            return;
        }

        AudioController.Stop(audioId);
    }

    private void PlayMusic(string audioId)
    {
        // With music turned off in PlayerData the request is dropped, not queued, so turning music
        // back on does not start it.
        if (!SingletonBase<PlayerData>.Instance.GetMusicState())
        {
            return;
        }
        AudioController.PlayMusic(audioId, AudioPool.transform, 1.0f, 0.0f, 0.0f);
    }

    public void PauseSound()
    {
        AudioController.PauseCategory("Sound", 0.0f);
    }

    public void UnPauseSound()
    {
        AudioController.UnpauseCategory("Sound", 0.0f);
    }

    public void StopMusic()
    {
        AudioController.StopMusic();
    }
    public void PauseMusic()
    {
        AudioController.PauseMusic(0.0f);
    }
    public void UnPauseMusic()
    {
        AudioController.UnpauseMusic(0.0f);
    }

    public void StopAll()
    {
        AudioController.StopAll();
    }
    public void PauseAll()
    {
        AudioController.PauseAll(0.0f);
    }
    public void UnPauseAll()
    {
        AudioController.UnpauseAll(0.0f);
    }

    public void PlayMusic(MusicName musicName)
    {
        PlayMusic(musicName.ToString());
    }

    public void PlaySoundByName(string soundName)
    {
        if (string.IsNullOrEmpty(soundName))
        {
            return;
        }

        // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a
        // SoundName member, so only canonical member names reach the string overload; null or
        // empty input returns before this.
        PlaySound((SoundName)Enum.Parse(typeof(SoundName), soundName));
    }

    public void StopSoundByName(string soundName)
    {
        if (string.IsNullOrEmpty(soundName))
        {
            return;
        }

        // Unlike PlaySoundByName, the string is passed unchecked, so any audio id can be stopped
        // here, including zombie-specific ones.
        StopSound(soundName);
    }

    public void PlaySound(SoundName soundName, ZombieType zombieType, float delay = 0)
    {
        // Only ZombieShow and ZombieAttack are handled; any other SoundName passed here plays
        // nothing. The show sound ignores delay and starts at once.
        switch (soundName)
        {
            case SoundName.ZombieShow:
                PlaySound(zombieType.ToString() + "Show", 1.0f, 0);
                break;
            case SoundName.ZombieAttack:
                PlaySound(zombieType.ToString() + "Attack", 1.0f, delay);
                break;
        }
    }

    public void PlaySound(SoundName soundName, float delay = 0)
    {
        PlaySound(soundName.ToString(), 1.0f, delay);
    }

    public void StopSound(SoundName soundName)
    {
        StopSound(soundName.ToString());
    }

    public void StopAllSound()
    {
        AudioController.StopAllSound();
    }

    public void StopAllSoundExceptSomeSounds()
    {
        // Ids left playing while every other sound stops, given to AudioController as an exception
        // list.
        string[] audiosWhichShouldntStopInUnity = {
            SoundName.ButtonClick.ToString()
            , SoundName.CloseBtClick.ToString()
            , SoundName.Win.ToString()
            , SoundName.WinCheer.ToString()
            , SoundName.CashMachine.ToString()
            , SoundName.ArmShouQiang.ToString()
        };
        AudioController.StopAllSound(audiosWhichShouldntStopInUnity);
    }
}
