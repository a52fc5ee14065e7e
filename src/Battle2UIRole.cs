/*
 * Shows one combatant's portrait, level, ID, origin and HP, and counts HP down as one link in the
 * battle-start animation chain. FlashMove's scale animation calls ClearedScore. Update then lowers
 * Hp by one, shows it, and asks the Flash_Fly object's FlashMove to MoveTo before returning to
 * Normal.
 */
using UnityEngine;

public class Battle2UIRole : MonoBehaviour
{
	private enum ScoreState
	{
		Normal,
		Begin,
		end
	}

	public SimpleSprite RoleImage;

	public SpriteText Level;

	public SpriteText ID;

	public SpriteText From;

	public SpriteText F_Hp;

	private ScoreState _state;

	private int Hp;

	private float timeSpace = 1E-05f;

	private void Start()
	{
	}

	private void Update()
	{
		switch (_state)
		{
		case ScoreState.Normal:
			break;
		case ScoreState.Begin:
			timeSpace += Time.deltaTime;
			// The threshold is tiny, so the first Begin frame passes it. When Hp is 0 the state
			// stays Begin and MoveTo is never reached.
			if (timeSpace > 1E-05f && Hp > 0)
			{
				timeSpace = 0f;
				Hp--;
				F_Hp.Text = Hp.ToString();
				_state = ScoreState.end;
			}
			break;
		case ScoreState.end:

			GameObject.Find("OOUI").transform.Find("Main_UI_Panel").transform.Find("Battle2_UI").transform.Find("Flash_Fly")
				.GetComponent<FlashMove>()
				.MoveTo();
			_state = ScoreState.Normal;
			break;
		}
	}

	public void SetRoleInfo(Texture tex, int level, long id, string from)
	{
		RoleImage.renderer.material.SetTexture("_MainTex", tex);
		Level.Text = "等级：" + level;
		ID.Text = "ID：" + id;
		From.Text = "来自：" + from;
	}

	public void SetHp(int hp)
	{
		// The shown value is the local player's Power.
		Hp = GameInfo.localPlayer.Power;
		F_Hp.Text = Hp.ToString();
	}

	public void ClearedScore()
	{
		_state = ScoreState.Begin;
	}
}
