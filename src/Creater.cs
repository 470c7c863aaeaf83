/*
 * Spawns balls at random points on a left or right line and pushes them inward while the level
 * runs. Setting HardLevel chooses the difficulty row, scales its values and sets the damage
 * target. OnGameStart then enables spawning, and Update creates a ball every CreateDelta seconds
 * while the summed ball levels stay under the cap. LevelProcessCheck stops spawning once dealt
 * damage reaches the target. After no balls remain, it also collects every child gift and moves to
 * the result state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class Creater : SingleMono<Creater> {
	
	[HideInInspector]
	public HardInfo[] hardInfos;	
	[System.Serializable]public class HardInfo
	{
		public int HardLevel;
		public Vector3 HpA;
		public Vector3 HpB;
		public int FinishHpP=1;
		public int FinishHpFixed;
		public Vector3 SizeAllMaxInGame = new Vector2(5,0);
		public float CreateDelta=1.2f;
		public int[] createStrs;

		public void Init(int hardLevel)
		{
			// Each z holds x plus y per level: x=10, y=2 and level 3 give 16.
			HpA.z=HpA.x+HpA.y*hardLevel;
			HpB.z=HpB.x+HpB.y*hardLevel;

			SizeAllMaxInGame.z=SizeAllMaxInGame.x+SizeAllMaxInGame.y*hardLevel;
		}
	}

	HardInfo hardInfo;
	public int HardLevel{
		get{return hardLevel;}
		set{
			hardLevel=value;
			// Picks the last row whose HardLevel is at most value, so rows are expected in
			// ascending order; if no row matches, this throws.
			hardInfo=hardInfos.Last(q=>q.HardLevel<=value);
			hardInfo.Init(value);

			var developData=SingleMono<GameManager>.Instance.developData;
			LevelProcess.y=developData.FireDamage*developData.FireSpeed*value*hardInfo.FinishHpP
			+hardInfo.FinishHpFixed;
		}
	}
	public int hardLevel;
	public Vector2 LevelProcess;//当前关卡进度Fact/最大进度Max
	public Vector2 LevelProcessFact;//当前输出伤害
	public Transform LA,LB,RA,RB;
	Vector3 La,Lb,Ra,Rb;
	public float ballInitForce=1;
	public Ball ballPrefab;
	public List<Ball> balls=new List<Ball>();

	public void LevelProcessCheck()
	{
		if (LevelProcessFact.x>=LevelProcessFact.y) {
			enabled=false;
			if(balls.Count<=0)
			{
				var gifts=GetComponentsInChildren<Gift>();
				foreach (var i in gifts) 
					i.PickGift(SingleMono<Player>.Instance);
				
				SingleMono<GameManager>.Instance.ChangeState(GameManager.GameState.Result);
			}

		} 
	}
	[System.NonSerialized]
	public Canvas canvas;
	// Use this for initialization
	void Start () {
		La=LA.position; Lb=LB.position;
		Ra=RA.position; Rb=RB.position;

		canvas=transform.GetComponentInParent<Canvas>();
		// Stays off until OnGameStart, since hardInfo is unset before then.
		enabled=false;
	}
	[ContextMenu("SetHardLevel")]
	public void SetHardLevel()
	{
		SingleMono<GameManager>.Instance.developData.GameLevel=hardLevel;
	}
	[ContextMenu("Create")]
	public void Create()
	{
		int ball_left_or_right=Random.Range(1,100);
		
		var ball=CreateIns();
		ball.Number=ball.SourceNumber=(ulong)Random.Range(hardInfo.HpA.z,hardInfo.HpB.z);
		ball.Level=Random.Range(1,ball.sizeLevels.Length+1);
		ball.Level=1;

		// Weighted pick: createStrs {3,1} sum to 4, so s of 0 to 2 gives level 1 and s of 3 gives
		// level 2; a zero sum leaves level 1.
		int s=Random.Range(0,  hardInfo.createStrs.Sum());
		int st=0;
		for (int i = 0; i < hardInfo.createStrs.Length; i++) {
			st+=hardInfo.createStrs[i];

			if(st>s)
			{
				ball.Level=i+1;
				break;

			}
		}

		// ball_left_or_right runs from 1 to 99, so 49 of the 99 values spawn on the left.
		if (ball_left_or_right<50) {
			ball.transform.position=Vector3.Lerp(La,Lb,Random.Range(0,1f));
			ball.AddForce(Vector3.right*ballInitForce*SizeHelper.OneLength);
		}else{
			ball.transform.position=Vector3.Lerp(Ra,Rb,Random.Range(0,1f));
			ball.AddForce(-Vector3.right*ballInitForce*SizeHelper.OneLength);

		}

	}
	public Ball CreateIns()
	{

		Ball ball=Instantiate(ballPrefab);
		ball.transform.SetParent(transform);
		ball.gameObject.SetActive(true);
		return ball;
	}

	float t;

	void Update () {
		t-=Time.deltaTime;
		if (t<0) {
			t=hardInfo.CreateDelta;
			if(balls.Sum(q=>q.Level)<hardInfo.SizeAllMaxInGame.z)
				Create();
		}
	}

	public void OnGameStart()
	{
		enabled=true;
		var developData=SingleMono<GameManager>.Instance.developData;
		HardLevel=developData.GameLevel;
		// Each TryMoreHelp lowers the target by 5%, counting at most six: 4 gives 80%, 9 gives
		// 70%.
		LevelProcessFact.y=LevelProcess.y*
			(1-(developData.TryMoreHelp>6?6:developData.TryMoreHelp)*0.05f);
		
		LevelProcessFact.x=0;
	}
	public void OnGameReady()
	{
		enabled=false;
		ClearBalls();
	}
	public void ToDropBalls()
	{
		foreach (var i in balls)
		{
			i.ignoreDamage=true;i.deathGotScore=false;
			i.Drop();
		}

		// Cleared after the loop, since changing the list inside foreach would throw.
		balls.Clear();

	}
	public void ClearBalls()
	{
		foreach (var i in balls)
		{
			i.ignoreDamage=true;i.deathGotScore=false;
			Destroy(i.gameObject);
		}
		balls.Clear();

	}
	public void OnGameResult()
	{
		enabled=false;
		foreach (var i in balls) {
			i.enabled=false;
		}

	}
}
