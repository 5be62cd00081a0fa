/*
 * Animates menu panels with DOTween through one shared sequence, reached through the static
 * instance set in Awake. FadeDownObject and AnimateCurrency first call RemoveOldSequence to
 * restore the last animated panel, then ClearSequence to kill the running sequence, then build a
 * new one. The graphics list filled by SearchColor or SearchColorWithoutAlpha is shared state:
 * RemoveOldSequence uses it to snap the previous panel back to full opacity and its resting
 * position, then empties it.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class MenuAnimationController : MonoBehaviour
{
    public Image logo;
    public Image logoCurrency;
    public Button b_facebook;
    public Button b_weldenia;
    public Button b_chip;
    public Button b_gold;
    public Image iconFacebook;
    public Image iconWeldenia;
    public Text textFacebook;
    public Text textWeldenia;
    public RectTransform rectTrans;
    public GameObject login_weldenia;
    public GameObject register_weldenia;
	public GameObject lost_password;
    private Sequence loginSequence;
    private MaskableGraphic[] graphics;
    private List<MaskableGraphic> images = new List<MaskableGraphic>();
    private Tween tween;
    private Vector2 tempPos;
    private Vector2 startPos;
    /// <summary>
    /// Holds the most recently awakened controller; UILoginManager calls its animations through
    /// this field.
    /// </summary>
    public static MenuAnimationController instance;

    void Awake()
    {
        instance = this;
    }

    public void HideLoginMode()
    {
    }

    public void AnimateLogin()
    {
    }

    public void HideCurrencyMode()
    {
        // Puts the logo high above its resting spot and fades the chip and gold buttons out at
        // once, so AnimateCurrency can bring them in from there.
        logoCurrency.transform.localPosition = new Vector2(0f, 750f);
        loginSequence = DOTween.Sequence();
        loginSequence.Append(b_chip.image.DOFade(0f, 0f));
        loginSequence.Join(b_gold.image.DOFade(0f, 0f));
    }

    public void AnimateCurrency()
    {
        RemoveOldSequence();
        ClearSequence();
         
        HideCurrencyMode();
        // Appended steps run one after another: the logo drops to y 349 over one second, then chip
        // fades in, then gold, three seconds in all.
        loginSequence.Append(logoCurrency.transform.DOLocalMoveY(349, 1f, true).SetEase(Ease.InOutBack));
        loginSequence.Append(b_chip.image.DOFade(1f, 1f));
        loginSequence.Append(b_gold.image.DOFade(1f, 1f)).SetAutoKill();
    }

    public void AlphaObject(GameObject obj, float alpha)
    {
        if (!obj.activeInHierarchy)
        {
            return;
        }

        // Unlike FadeDownObject, every child graphic is faded, including ones at half alpha or
        // less.
        SearchColorWithoutAlpha(obj);
        foreach (MaskableGraphic image in images)
        {
            image.DOFade(alpha, 0f).SetAutoKill();
        }
    }

    public void FadeDownObject(GameObject obj)
    {

        if (!obj.activeInHierarchy)
        {
            return;
        }
        RemoveOldSequence();
        ClearSequence();

        rectTrans = obj.GetComponent<RectTransform>();
        tempPos = Vector2.zero;
        // The panel starts 100 units above its resting anchored position: it moves from (0,100) to
        // (0,0).
        startPos = new Vector2(tempPos.x, tempPos.y + 100f);

        float time = 0.5f;

        loginSequence = DOTween.Sequence();
        rectTrans.anchoredPosition = new Vector2(1000f,1000f);

        // Graphics at alpha 0.5 or less are left out of the list, so they keep their own alpha
        // instead of being faded to 1.
        SearchColor(obj);

        loginSequence.Append(rectTrans.DOAnchorPos(startPos, 0f, true));
        foreach (MaskableGraphic image in images)
        {
            loginSequence.Join(image.DOFade(0f, 0f));
        }
        // After a 0.25 second delay the panel slides to zero over 0.5 seconds while the kept
        // graphics fade to full opacity with it.
        loginSequence.Append(rectTrans.DOAnchorPos(tempPos, time, true).SetDelay(.25f));
       
        foreach (MaskableGraphic image in images)
        {
            loginSequence.Join(image.DOFade(1, time));
        }
       loginSequence.SetAutoKill();

       
        
	}

    private void SearchColor(GameObject obj)
    {

        graphics = obj.GetComponentsInChildren<MaskableGraphic>();

        images = graphics.ToList();
        List<MaskableGraphic> clear = new List<MaskableGraphic>();

        for (int i = 0; i < images.Count; i++)
        {
            if (images[i].color.a <= .5f)
            {
                clear.Add(images[i]);
            }
        }

        foreach (MaskableGraphic mg in clear)
        {
            images.Remove(mg);
        }
    }

    private void SearchColorWithoutAlpha(GameObject obj)
    {

        graphics = obj.GetComponentsInChildren<MaskableGraphic>();

        images = graphics.ToList();
    }

    public void ClearSequence()
    {
        if (loginSequence != null)
        {
            loginSequence.Kill();
            loginSequence = null;
        }
    }

    public void RemoveOldSequence()
    {
        if (rectTrans != null)
        {
            // Runs only when a previous animation left graphics in the list; clearing the list
            // afterwards makes a second call do nothing.
            if (images.Count > 0)
            {
                rectTrans.anchoredPosition = Vector2.zero;
                Sequence resetSequence = DOTween.Sequence();
                resetSequence.Append(rectTrans.DOAnchorPos(tempPos, 0f, true));
                foreach (MaskableGraphic image in images)
                {
                    resetSequence.Join(image.DOFade(1f, 0f));
                }
                images.Clear();
            }
        }
    }
}
