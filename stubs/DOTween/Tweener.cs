// Replaces DOTween: Tweener, a tween of one value.
namespace DG.Tweening
{
    public class Tweener : Tween
    {
    }
}
