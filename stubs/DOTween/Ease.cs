// Replaces DOTween: Ease, the eases the games use; OutQuad is the default.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack,
        InOutBack,
        OutBounce,
        InOutSine,
        InOutCubic
    }
}
