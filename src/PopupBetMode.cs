/*
 * Fills a scroll content with bet buttons, one per amount, from one of four fixed tables picked by
 * currency and by tab (small or large). OnEnable reads the currency into index, sets the
 * background and builds the small tab. Each tab handler clears the content, swaps the two tab
 * sprites, then instantiates one ButtonBet per amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupBetMode : MonoBehaviour
{
    [SerializeField]
    private Button b_min;
    [SerializeField]
    private Button b_large;
    [SerializeField]
    private GameObject content;
    [SerializeField]
    private GameObject buttonRate;
    [SerializeField]
    private Image bg;
    public Sprite[] imageBG;
    public Sprite[] spriteActive;

    /// <summary>
    /// The chip tables are used when index is 0 and the gold tables otherwise; e.g. with currency
    /// GOLD the large tab builds six buttons, from 1000 to 10000.
    /// </summary>
    private int[] chipMin = { 500, 1000, 2000, 3000, 4000, 5000 };
    private int[] chipLarge = { 10000, 20000, 30000, 50000, 80000, 100000 };
    private int[] goldMin = { 50, 100, 200, 300, 400, 500 };
    private int[] goldLarge = { 1000, 2000, 3000, 5000, 8000, 10000 };
    private int index;

    private void Start()
    {
        b_min.onClick.AddListener(OpenMinRate);
        b_large.onClick.AddListener(OpenLargeRate);
        // On first activation OnEnable runs before Start, so the small list is built twice. The
        // ClearList at the head of each builder keeps rows from doubling.
        OpenMinRate();
    }

    private void OpenMinRate()
    {
        ClearList();
        b_min.image.sprite = spriteActive[0];
        b_large.image.sprite = spriteActive[1];

        if (index == 0)
        {
            CreateBetList(chipMin);
        }
        else
        {
            CreateBetList(goldMin);
        }

    }

    private void OpenLargeRate()
    {
        ClearList();
        b_min.image.sprite = spriteActive[1];
        b_large.image.sprite = spriteActive[0];
        if (index == 0)
        {
            CreateBetList(chipLarge);
        }
        else
        {
            CreateBetList(goldLarge);
        }
    }

    void CreateBetList(int[] arr)
    {
        GameObject go;
        for (int i = 0; i < arr.Length; i++)
        {
            go = Instantiate(buttonRate);
            go.GetComponent<ButtonBet>().rateBet = arr[i];
            go.transform.SetParent(content.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }
    }

    void ClearList()
    {
        // Destroy only takes effect at the end of the frame, so DetachChildren below also
        // unparents the rows at once and new rows are laid out alone.
        for (int i = content.GetComponent<RectTransform>().childCount - 1; i >= 0; i--)
        {
            Destroy(content.GetComponent<RectTransform>().GetChild(i).gameObject);
        }

        content.GetComponent<RectTransform>().DetachChildren();
    }

    void OnEnable()
    {
        index = (GameManager.instance.currency == "CHIP") ? 0 : 1;
        bg.sprite = imageBG[index];
        MenuAnimationController.instance.FadeDownObject(this.gameObject);
        ClearList();
        OpenMinRate();
    }

    void OnDisable()
    {
        ClearList();
    }
}
