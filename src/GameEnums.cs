/// <summary>
/// Enumerations for unit type, purchase, carousel check side, swipe state and audio; the audio ones
/// index SoundsEventsPull's clip arrays.
/// </summary>
public enum Block_Type { BT_SINGLE, BT_DOUBLE }

public enum PURCHASE_TYPE { PT_EMPTY = -1 }

public enum CHECK_SIDE_TYPE { CST_LEFT, CST_RIGHT }

public enum SwipeStateTypes { SST_IDLE, SST_START_SWIPE, SST_CLICK }

public enum MUSICS_LIST { SL_THEME_1 }

public enum SOUNDS_LIST { SL_SCROLL }
