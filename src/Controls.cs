/// <summary>
/// Enumerates three input modes, Tap, Touch and Tilt, with default values zero to two.
/// </summary>
public enum Controls {
    Tap, Touch, Tilt
}
