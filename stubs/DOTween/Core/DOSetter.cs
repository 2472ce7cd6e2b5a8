// Replaces DOTween: DOSetter, how DOTween.To writes its value.
namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T value);
}
