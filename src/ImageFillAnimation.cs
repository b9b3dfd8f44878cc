/*
 * Moves its Image to the front of its siblings and reveals it with a half-second fill tween. The
 * fill method and origin are picked at random when the tween starts. Calling Show when the image
 * is already the last sibling does nothing.
 */
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ImageFillAnimation : MonoBehaviour
{
    Image image => GetComponent<Image>();
    public async void Show()
    {
        if (transform.GetSiblingIndex() == transform.parent.childCount - 1) return;
        transform.SetAsLastSibling();                                                   //把自己移动到最上层并显示
        image.fillAmount = 0f;
        gameObject.SetActive(true);
        await Task.Delay(1);
        // The getter returns 0 on every read, so the tween always runs from empty to full.
        // SetTarget ties the tween to the image.
        DG.Tweening.DOTween.To(() => 0, (x) => image.fillAmount = x, 1, 0.5f).SetTarget(image).OnStart(() => {                             //然后开启一个0.5秒的动画
            image.fillMethod = TExpand.GetRandomEnumValue<Image.FillMethod>();                                                              //随机设置填充方式
            // Horizontal and vertical fills have two origins and radial fills four, so the random
            // range differs.
            image.fillOrigin = ((image.fillMethod == Image.FillMethod.Horizontal) || (image.fillMethod == Image.FillMethod.Vertical))       //随机设置上下或左右或四个方向
                ? Random.Range(0, 2)
                : Random.Range(0, 4);
        });
    }
}
