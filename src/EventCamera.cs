/// <summary>
/// The event cameras of RootManager.eventsCameras by index; 0 is the UI camera, and the model
/// views take the one below it.
/// </summary>
public static class EventCamera
{
    public enum CameraType
    {
        EventCameraLow = 1,
    }
}
