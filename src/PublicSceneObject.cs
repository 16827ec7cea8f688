/*
 * Persistent scene singleton that configures the app at startup, saves player data on pause or
 * disable, and forwards Escape presses to subscribers. Init keeps the object across scene loads,
 * fixes the frame rate at 30, disables screen sleep and runs the device quality check. Pausing
 * drops the frame-rate target and resuming restores 30.
 */
using UnityEngine;

public class PublicSceneObject : MonoSingletonBase<PublicSceneObject> {
  private bool isReceiveAndroidBackKeyEvent = false;
  public bool IsReceiveAndroidBackKeyEvent {
    get {
      return this.isReceiveAndroidBackKeyEvent;
    }
    set {
      this.isReceiveAndroidBackKeyEvent = value;
    }
  }

  public delegate void AndroidBackKeyEventHandler();
  public event AndroidBackKeyEventHandler AndroidBackKeyEvent;

  public void ClearAndroidBackKeyEvent() {
    this.AndroidBackKeyEvent = null;
  }

  public override void Init() {
    GameObject.DontDestroyOnLoad(this.gameObject);
    Application.targetFrameRate = 30;
    Screen.sleepTimeout = SleepTimeout.NeverSleep;

    //检查设备性能质量
    QualitySetting.Init();
  }

  void OnApplicationPause(bool pauseStatus) {
    if (pauseStatus) {
      Application.targetFrameRate = 0;
      PlayerData.Instance.SaveData();
    } else {
      Application.targetFrameRate = 30;
    }
  }

  void OnDisable() {
    PlayerData.Instance.SaveData();
  }

  // Update is called once per frame
  void Update() {
    if (Input.GetKeyDown(KeyCode.Escape)) {//Android BackKey or Latop Escape key
      // Presses are ignored entirely until the flag is set, even if handlers are subscribed.
      if (this.IsReceiveAndroidBackKeyEvent == false) {
        return;
      }
      // The null check avoids invoking an event with no subscribers, such as after
      // ClearAndroidBackKeyEvent.
      if (this.AndroidBackKeyEvent != null) {
        this.AndroidBackKeyEvent();
      }
    }

    if (Input.GetKeyDown(KeyCode.Home)) {//Home key

    }
  }
}
