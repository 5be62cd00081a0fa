/*
 * Fills a scroll list with the player's purchase history. Enabling the object asks DBConnecter for
 * the current player's records, the REQUEST_HISTORY reply rebuilds the list with one ButtonHistory
 * row per record, and disabling it empties the list.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class History : MonoBehaviour {
    public GameObject content;
    public GameObject b_history;
	// Use this for initialization
	void Start () {
        Messenger.AddListener<ISFSObject>("REQUEST_HISTORY", OnRequestHistory);
    }
	
    private void OnEnable()
    {
        DBConnecter.instance.RequestHistory(Player.Instance.user_id);
    }
    private void OnDisable()
    {
        ClearList();
    }
    private void OnRequestHistory(ISFSObject objIn)
    {
        // Clearing first means a repeated reply replaces the rows instead of appending to them.
        ClearList();
        ISFSArray data = objIn.GetSFSArray("data");
        for (int i = 0; i < data.Size(); i++)
        {
            var obj = data.GetSFSObject(i);
            int purchaseid = obj.GetInt("purchase_id");
            int isgold = obj.GetInt("isGold");
            int num = obj.GetInt("num");
            long date = obj.GetLong("buy_date");
            double usd = obj.GetDouble("dollar");

            var _button = Instantiate(b_history);
            _button.transform.SetParent(content.transform);
            _button.transform.localScale = Vector3.one;
            // The row gets the date as the raw long from buy_date and the dollar value as a
            // double; ButtonHistory formats them.
            _button.GetComponent<ButtonHistory>().SetData(purchaseid,isgold,num,usd,date);
        }
    }

    private void ClearList()
    {
        // Children are destroyed from last to first. Destroy only takes effect at the end of the
        // frame, so DetachChildren then removes them from content at once, and rows added in the
        // same frame are not mixed with the old ones.
        for (int i = content.GetComponent<RectTransform>().childCount - 1; i >= 0; i--)
        {
            Destroy(content.GetComponent<RectTransform>().GetChild(i).gameObject);
        }
        content.GetComponent<RectTransform>().DetachChildren();
    }
}
