/*
 * A lazily created singleton that holds a global touch on/off flag and a bit mask of enabled input
 * groups. Creating it also turns off multitouch and sets the target frame rate to 60.
 */
using UnityEngine;

public class TouchEventSystem {
  private static TouchEventSystem _instance;
  private int groupsMask;
  private bool _enabled = true;

  public TouchEventSystem() {
    groupsMask = 15;
    Input.multiTouchEnabled = false;
    Application.targetFrameRate = 60;
  }

  public static TouchEventSystem Instance {
    get {
      if( _instance == null ) {
        _instance = new TouchEventSystem();
      }

      return _instance;
    }
  }


  // Set block or non block full touch event system
  public bool Enabled {
    get {
      return _enabled;
    }
    set {
      _enabled = value;
    }
  }

  public void SetEnabledAllGroups () {
    groupsMask = 15;
  }

  public int EnabledGroups {
    get {
      return groupsMask;
    }
    set {
      groupsMask = value;
    }
  }

  // Bloking/Unblocking members by group
  public bool isEnabledGroups(int group) {
    // A group passes only if all its bits are set: with mask 15, group 4 or 12 passes, but 16 does
    // not.
    return (groupsMask & group) == group;
  }
}
