namespace BelraDor
{
    /// <summary>
    /// BasicComponent.mode: -1 is a component saved only on this device, 1 one that is on the
    /// server (the views offer overwrite-save for mode 1 only to its owner).
    /// </summary>
    public enum BasicMode
    {
        已上传 = 1,
    }
}
