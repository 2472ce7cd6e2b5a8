// Replaces DOTween: DOGetter, how DOTween.To reads its value.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
}
