using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

// A run's start, movement, level streaming, quality and device settings, through the scene host/ builds.
public class StartRunTests
{
    static Transform Hero { get { return PlayerController.Instance.transform; } }
    static float CamX { get { return CameraFollow.Instance.transform.position.x; } }

    static ZombieSection Section(int tableIndex)
    {
        foreach (ZombieSection s in CreateSectionManager.Instance.GetComponentsInChildren<ZombieSection>())
            if (s.GetTableIndex() == tableIndex) return s;
        return null;
    }

    [Fact]
    public void StartARun_ShowsTheHudBuildsTheFirstSectionsAndPlaysMusic()
    {
        TestScene.Start(1, 101);
        GamePlayerUIControllor hud = GamePlayerUIControllor.Instance;
        Assert.Equal(GameData.Instance.maxHp, GameData.Instance.curHp);
        Assert.Equal(new[] { 1f, 0f }, new[] { hud.hpProgress.value, hud.mpProgress.value });
        Assert.Equal("0", hud.coinText.text);
        Assert.Equal("0", hud.scoreText.text);
        Assert.Equal("icon_BaoQiang", hud.IconSprite.spriteName);
        Assert.Equal(new[] { "skill_BaoQiang1", "skill_BaoQiang2", "skill_BaoQiang3" },
            new[] { hud.skillIconSprite1.spriteName, hud.skillIconSprite2.spriteName, hud.skillIconSprite3.spriteName });
        Assert.Same(hud, GameUIManager.Instance.CurrentModule);

        Assert.True(CreateRoadManager.Instance.CheckRoadCreateById(1));
        Assert.False(CreateRoadManager.Instance.CheckRoadCreateById(2));
        Assert.Equal(QualitySetting.deviceQualityLevel != DeviceQualityLevel.Low, CreateMiddleRoadManager.Instance.CheckRoadCreateById(1));
        Assert.True(CreateSectionManager.Instance.CheckSectionCreateById(1));
        Assert.False(CreateSectionManager.Instance.CheckSectionCreateById(2));

        Assert.Equal(new Vector3(11f, 0f, 0f), Hero.position);
        Assert.Equal(1, AudioController.GetPlayingAudioObjectsCount("GameBackground"));
        Assert.False(GameData.Instance.IsPause);
    }

    [Fact]
    public void Move_RightWalksAndTheCameraFollowsLeftTurnsAndStopsAtXMinReleaseStands()
    {
        TestScene.Start(1, 101);
        float speed = GameData.Instance.walkSpeed;
        CameraFollow cam = CameraFollow.Instance;
        Program.Execute("right");
        TestScene.Run(3f);
        float moved = Hero.position.x - 11f;
        Assert.InRange(moved, speed * 3f - 0.3f, speed * 3.1f + 0.3f);
        Assert.InRange(GameData.Instance.curDistance, (int)moved - 1, (int)moved);
        // Following, but the goal is held inside [xMin + outsideOffset, xMax - outsideOffset].
        Assert.InRange(CamX, 20f, cam.xMax - cam.outsideOffset + 0.01f);

        Program.Execute("left");
        TestScene.Run(0.1f); // the finger slides over at the HUD's next LateUpdate
        float best = GameData.Instance.curDistance;
        TestScene.Run(Hero.position.x / speed + 1f);
        Assert.Equal(FaceDirection.Left, PlayerController.Instance.curFaceDirection);
        Assert.InRange(Hero.position.x, cam.xMin - speed * Time.fixedDeltaTime - 0.01f, cam.xMin);
        Assert.InRange(CamX, cam.xMin + cam.outsideOffset - 0.3f, cam.xMin + cam.outsideOffset + 0.3f);
        Assert.Equal(best, GameData.Instance.curDistance);     // the best distance is kept

        Program.Execute("release left");
        float x = Hero.position.x;
        TestScene.Run(1f);
        Assert.False(PlayerController.Instance.isWalking);
        Assert.Equal(x, Hero.position.x);

        // A touch that slides from one move button onto the other, then off every button, still lets go when lifted.
        Program.Execute("right");
        TestScene.Run(0.1f);
        Program.Execute("left");
        TestScene.Run(0.1f);
        Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
        TestScene.Run(0.1f);
        Input.SetMouseButton(0, false);
        TestScene.Run(0.1f);
        Assert.False(PlayerController.Instance.isWalking);
    }

    [Fact]
    public void LevelStreaming_SectionsRoadsEnvironmentAndCameraBoundsFollowTheHero()
    {
        TestScene.Start(1, 101);
        CameraFollow cam = CameraFollow.Instance;
        CreateSectionManager sections = CreateSectionManager.Instance;
        Transform env = EnvironmentControl.Instance.transform;
        int envParts = env.childCount;
        // A hidden prop in section 0's prop group does not keep the section from being recycled.
        Transform props = Section(0).GetComponentInChildren<PropGroup>().transform;
        props.GetChild(props.childCount - 1).gameObject.SetActive(false);
        Program.Execute("right");
        // Leaving section 0 (its road group's end trigger at 37) creates section 2; xMax (40) holds the hero
        // until the section's wave is cleared.
        TestScene.Run(7f);
        Assert.True(sections.CheckSectionCreateById(2));
        Assert.InRange(Hero.position.x, 40f, 40.3f);
        Assert.Equal(40f, cam.xMax);
        Assert.Equal(new List<float> { 40f, 50f }, sections.roadLengthList);

        var xMaxSeen = new List<float> { cam.xMax };
        bool envAdded = false;
        for (int i = 0; i < 60 && Hero.position.x < 101f; i++)
        {
            sections.RecycleAllZombie();
            TestScene.Run(0.5f);
            if (xMaxSeen[xMaxSeen.Count - 1] != cam.xMax) xMaxSeen.Add(cam.xMax);
            envAdded |= env.childCount > envParts;
        }
        Assert.True(Hero.position.x >= 101f, "the hero did not get through section 2's start");
        // Each cleared wave opens the next queued road length; entering section 2 recycled section 0.
        Assert.Equal(new List<float> { 40f, 80f, 130f }, xMaxSeen);
        Assert.Empty(sections.roadLengthList);
        Assert.True(sections.CheckSectionRecycleById(0));
        Assert.Null(Section(0));
        Assert.True(props == null);
        Assert.NotNull(Section(1));
        Assert.Equal(40f, cam.xMin);
        // RoadCheck: leaving road 2 (end trigger at 97) created road 4 and recycled road 0 (20 behind xMin).
        Assert.True(CreateRoadManager.Instance.CheckRoadCreateById(4));
        Assert.True(CreateRoadManager.Instance.CheckRoadRecycleById(0));
        Assert.False(CreateRoadManager.Instance.CheckRoadRecycleById(1));
        // EnvironmentControl: parts were added ahead (hero past 50, then 90) and the first recycled (hero past 100).
        TestScene.Run(0.5f);
        Assert.True(envAdded);
        Assert.Equal(envParts + 1, env.childCount);
        Assert.InRange(env.GetChild(0).position.x, 39.9f, 40.1f);
        // Every part, the added ones too, shows its own background only when the shared one is off.
        for (int i = 0; i < env.childCount; i++)
            Assert.Equal(!QualitySetting.IsHighQuality, env.GetChild(i).Find("BG").gameObject.activeSelf);
    }

    [Fact]
    public void QualityAndDeviceSettings_ALowDeviceStartsWithoutMiddleRoad()
    {
        // A fresh app start: PublicSceneObject is made again (it survives scene loads otherwise).
        UnityEngine.Object.Destroy(MonoSingletonBase<PublicSceneObject>.Instance.gameObject);
        Application.targetFrameRate = -1;
        SystemInfo.graphicsDeviceType = GraphicsDeviceType.OpenGLES2;
        SystemInfo.graphicsDeviceVersion = "OpenGL ES 2.0";
        try
        {
            TestScene.Start(1, 101);
            Assert.Equal(DeviceQualityLevel.Low, QualitySetting.deviceQualityLevel);
            Assert.Equal(30, Application.targetFrameRate);
            Assert.False(CreateMiddleRoadManager.Instance.CheckRoadCreateById(0));
            Assert.Equal(CameraClearFlags.SolidColor, Camera.main.clearFlags);
        }
        finally
        {
            SystemInfo.graphicsDeviceType = GraphicsDeviceType.OpenGLES3;
            SystemInfo.graphicsDeviceVersion = "OpenGL ES 3.0";
            QualitySetting.Init();
        }
    }

    // QualitySetting.Init's rules: not OpenGL ES 3 (or an ES 2 version string) is Low; High needs all three above
    // their limits (graphics memory > 180, system memory > 1024, cores > 2); anything else is Middle.
    [Theory]
    [InlineData(GraphicsDeviceType.OpenGLES3, "OpenGL ES 2.0 (compat)", 2048, 8192, 8, DeviceQualityLevel.Low)]
    [InlineData(GraphicsDeviceType.OpenGLES3, "OpenGL ES 3.0", 181, 1025, 3, DeviceQualityLevel.High)]
    [InlineData(GraphicsDeviceType.OpenGLES3, "OpenGL ES 3.0", 180, 4096, 8, DeviceQualityLevel.Middle)]
    public void QualitySetting_LevelFollowsTheDevice(GraphicsDeviceType type, string version, int gpuMb, int ramMb, int cores, DeviceQualityLevel expected)
    {
        try
        {
            SystemInfo.graphicsDeviceType = type;
            SystemInfo.graphicsDeviceVersion = version;
            SystemInfo.graphicsMemorySize = gpuMb;
            SystemInfo.systemMemorySize = ramMb;
            SystemInfo.processorCount = cores;
            QualitySetting.Init();
            Assert.Equal(expected, QualitySetting.deviceQualityLevel);
        }
        finally
        {
            SystemInfo.graphicsDeviceType = GraphicsDeviceType.OpenGLES3;
            SystemInfo.graphicsDeviceVersion = "OpenGL ES 3.0";
            SystemInfo.graphicsMemorySize = 1024;
            SystemInfo.systemMemorySize = 3072;
            SystemInfo.processorCount = 4;
            QualitySetting.Init();
        }
    }

    // Level mode: RoadGroup.Init places the gates by the length and queues it; sections chain end to end, only
    // the level's last is IsLastSection, and nothing follows it.
    [Fact]
    public void SectionChain_LevelModeQueuesLengthsAndEndsAtTheLastSection()
    {
        TestScene.Start(1, 101);
        CreateSectionManager m = CreateSectionManager.Instance;
        m.CreateNextSection();
        m.CreateNextSection();      // level 1 has three sections: nothing more
        Assert.False(m.CheckSectionCreateById(3));
        RoadGroup road = Section(2).roadGroupScr;
        Assert.Equal(80f, Section(2).transform.position.x);
        Assert.Equal(new[] { 0f, 50f, 3f, 47f, 25f }, new[] { road.StartPostion.localPosition.x, road.EndPostion.localPosition.x,
            road.EnterCollider.localPosition.x, road.LeaveCollider.localPosition.x, road.CenterCollider.localPosition.x });
        Assert.Equal(new[] { false, false, true }, new[] { Section(0).IsLastSection, Section(1).IsLastSection, Section(2).IsLastSection });
        Assert.True(Section(2).IsHasBoss);
    }

    // Endless mode: level 10000's sections loop, none is last, and each road group widens xMax at once.
    [Fact]
    public void SectionChain_EndlessModeLoopsAndWidensTheCameraAtOnce()
    {
        TestScene.Start(1, 101, endless: true);
        CreateSectionManager m = CreateSectionManager.Instance;
        Assert.Equal(80f, CameraFollow.Instance.xMax);
        m.CreateNextSection();
        m.CreateNextSection();
        Assert.Equal("Section:7", Section(3).name);
        Assert.Equal(130f, Section(3).transform.position.x);
        Assert.False(Section(2).IsLastSection || Section(3).IsLastSection);
        Assert.Empty(m.roadLengthList);
        m.CameraAddMax();
        Assert.Equal(80f + 50f + 40f, CameraFollow.Instance.xMax);
    }
}
