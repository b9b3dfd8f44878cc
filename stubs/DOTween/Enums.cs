// Stand-in for DOTween (DG.Tweening): the ease, loop and rotation kinds that src/ names.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuart
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        LocalAxisAdd
    }

    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
