/*
 * Gives a gift a coin value and color from the drop table row that matches the player's MoneyP. It
 * removes the gift when a new game gets ready, and on pickup it pays out and spawns a floating
 * amount label.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gift : MonoBehaviour {
	[System.Serializable]
	public class PerWithMoney
	{
		[Header("等级达到")]
		public int Per;
		[Header("掉落表")]
		public int[] Moneys;
	}
	public PerWithMoney[] withMoney;
	public int GiveMoney=1;
	[Header("金币多少对应颜色(掉落表对应)")]
	public Color[] colors;

	public GameObject MoneyNumber;
	// Use this for initialization
	void Start () {
		transform.localScale=Vector3.one;
		var moneyP=SingleMono<GameManager>.Instance.developData.MoneyP;
		// Scans from the end, so the last-listed row whose Per MoneyP reaches wins; colors use the
		// same index as the chosen money.
		for(int i=withMoney.Length-1;i>=0;i--)
		{
			var wm=withMoney[i];
			if (moneyP>=wm.Per) {
				int ii=Random.Range(0,wm.Moneys.Length);
				GiveMoney=wm.Moneys[ii];
	

				GetComponent<Image>().color=colors[ii];
			
				break;
			}
		}
		SingleMono<GameManager>.Instance.GameReady+=OnGameReady;
	}
	void OnGameReady()
	{
		Destroy(gameObject);
	}
	void OnDestroy()
	{
		SingleMono<GameManager>.Instance.GameReady-=OnGameReady;
	}
	public void PickGift(Player p)
	{
		var data=SingleMono<GameManager>.Instance.developData;
		// Payout scales by MoneyP percent: MoneyP 150 and GiveMoney 4 add 6.
		data.Money+=(ulong)(data.MoneyP/100f*GiveMoney);
		Text t=MoneyNumber.GetComponentInChildren<Text>(true);
		t.text="$"+GiveMoney;
		var n_go=GameObject.Instantiate(MoneyNumber.gameObject) as GameObject;
		n_go.transform.SetParent(transform.parent); 
		n_go.transform.position=transform.position;
		n_go.SetActive(true);
		Destroy(gameObject);
	}
}
