/*
 * Animates a flash sprite with iTween as part of the battle-start sequence. ResetFlash puts it at
 * the start point with zero scale, and ScaleTo grows it. iTween's oncomplete then calls
 * ClearedScore, which tells Role_L's Battle2UIRole to lower its HP; that role calls MoveTo, whose
 * oncomplete Reset calls OOUIControl.StartBattleBefore. ScaleTo, ClearedScore and MoveTo do
 * nothing while the BattleController's state is LoadingWar.
 */
using UnityEngine;

public class FlashMove : MonoBehaviour
{
	public float StartX;

	public float EndX;

	public float StartY;

	public float EndY;

	public float z;

	public float MoveTime;

	public float ScaleTime;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void ScaleTo()
	{
		if (GameObject.Find("OOUI").transform.Find("Main_UI_Panel").transform.Find("Battle_MapUI").transform.Find("BattleController")
			.GetComponent<OOUIControl>()
			.State != OOUIControl.XCST.LoadingWar)
		{
			// iTween reaches the oncomplete method by message on this object, which is how the
			// private ClearedScore below gets called.
			iTween.ScaleTo(base.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", ScaleTime, "easetype", iTween.EaseType.linear, "oncomplete", "ClearedScore"));
		}
	}

	private void ClearedScore()
	{
		if (GameObject.Find("OOUI").transform.Find("Main_UI_Panel").transform.Find("Battle_MapUI").transform.Find("BattleController")
			.GetComponent<OOUIControl>()
			.State != OOUIControl.XCST.LoadingWar)
		{
			GameObject.Find("OOUI").transform.Find("Main_UI_Panel").transform.Find("Battle2_UI").transform.Find("L")
				.transform.Find("Role_L")
				.GetComponent<Battle2UIRole>()
				.ClearedScore();
		}
	}

	public void MoveTo()
	{
		if (GameObject.Find("OOUI").transform.Find("Main_UI_Panel").transform.Find("Battle_MapUI").transform.Find("BattleController")
			.GetComponent<OOUIControl>()
			.State != OOUIControl.XCST.LoadingWar)
		{
            float iScreenWidth = Camera.main.GetScreenWidth();
            float iScreenHeight = Camera.main.GetScreenHeight();

            // X positions are scaled by the screen's aspect relative to 3:2. For example,
            // 1920x1080 gives 1.778 / 1.5 ≈ 1.185, and a 3:2 screen gives 1.
            float newP = iScreenWidth / iScreenHeight / 1.5f;

            // The target y is EndY lowered by 20.
            iTween.MoveTo(base.gameObject, iTween.Hash("position", new Vector3(EndX * newP, EndY - 20f, z), "time", MoveTime, "easetype", iTween.EaseType.linear, "oncomplete", "Reset"));
		}
	}

	private void Reset()
	{
		GameObject.Find("OOUI").transform.Find("Main_UI_Panel").transform.Find("Battle_MapUI").transform.Find("BattleController")
			.GetComponent<OOUIControl>()
			.StartBattleBefore();
	}

	public void ResetFlash()
	{
        float iScreenWidth = Camera.main.GetScreenWidth();
        float iScreenHeight = Camera.main.GetScreenHeight();

        float newP = iScreenWidth / iScreenHeight / 1.5f;
		base.gameObject.transform.localPosition = new Vector3(StartX * newP, StartY, z);
		// Zero scale hides the flash until ScaleTo runs.
		base.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
	}
}
