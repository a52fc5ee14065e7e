/*
 * Runs a three-page help carousel: it sets the carousel up, snaps a dragged list to the nearest
 * page, and keeps the arrow buttons and page dots in step. Setting the static isInit makes the
 * next Update fill the list and jump to page 0. isTurn pauses snapping while the mouse or touch is
 * held, and for 0.2 s after a jump or arrow press, so the scroll animation is not overridden.
 * Otherwise Update picks a page from the Mover's x position every frame.
 */
using UnityEngine;

public class BattleHelpUIController : MonoBehaviour
{
	public static bool isInit = false;

	public GameObject Point_Max;

	public GameObject HelpGroup;

	public GameObject Button_TurnL;

	public GameObject Button_TurnL2;

	public GameObject Button_TurnR;

	public GameObject Button_TurnR2;

	public GameObject MengBan;

	public UIScrollList list;

	private int curIndex;

	private Vector3 moverVect;

	private bool isTurn;

	private int ScrollItem;

	private bool isUpdate;

	public UIPanelManager Battle;

	private void Start()
	{
	}

	private void Update()
	{
		// Retries every frame until BattleHelp_UI exists, because isInit is cleared only after
		// setup finishes.
		if (isInit)
		{
			Init();
		}
		if (list != null && list.transform.Find("Mover") != null && !isTurn && !isInit)
		{
			moverVect = list.transform.Find("Mover").transform.localPosition;
			// Page bounds: x at or above -100 is page 0, below -100 down to -306 is page 1, and
			// below -306 is page 2; for example, x = -200 snaps to page 1.
			if (moverVect.x >= -100f)
			{
				curIndex = 0;
				SetScrollToTime(curIndex, 0.3f);
			}
			else if (moverVect.x < -100f && moverVect.x >= -306f)
			{
				curIndex = 1;
				SetScrollToTime(curIndex, 0.3f);
			}
			else if (moverVect.x < -306f)
			{
				curIndex = 2;
				SetScrollToTime(curIndex, 0.3f);
			}
		}
		// These checks come after snapping, so a press or release takes effect from the next
		// frame.
		if (Input.GetMouseButtonDown(0))
		{
			isTurn = true;
		}
		if (Input.GetMouseButtonUp(0))
		{
			isTurn = false;
		}
	}

	private void Init()
	{
		if (GameObject.Find("BattleHelp_UI") == null)
		{
			return;
		}
		if (list != null && list.Count == 0)
		{
			// Containers 1 to 3 are added only to an empty list, so a repeated init does not
			// duplicate pages.
			for (int i = 1; i <= 3; i++)
			{
				list.AddItem(GameObject.Find("BattleHelp_UI").transform.Find("HelpGroup").transform.Find("Container" + i).GetComponent<UIListItemContainer>());
			}
		}
		isTurn = true;
		curIndex = 0;
		SetScrollToTime(curIndex, 0f);
		Invoke("SetBack", 0.2f);
		isInit = false;
	}

	private void SetBack()
	{
		isTurn = false;
	}

	public void SetScrollToTime(int index, float time)
	{
		// Clamps the index to 0–2. At either end the active arrow is hidden and its inactive
		// variant shown; the right arrows are mirrored by an x scale of -1.
		if (index >= 2)
		{
			index = 2;
			Button_TurnR.transform.localScale = new Vector3(0f, 0f, 0f);
			Button_TurnR2.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		if (index <= 0)
		{
			index = 0;
			Button_TurnL.transform.localScale = new Vector3(0f, 0f, 0f);
			Button_TurnL2.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		if (index > 0 && index < 2)
		{
			Button_TurnL.transform.localScale = new Vector3(1f, 1f, 1f);
			Button_TurnL2.transform.localScale = new Vector3(0f, 0f, 0f);
			Button_TurnR.transform.localScale = new Vector3(-1f, 1f, 1f);
			Button_TurnR2.transform.localScale = new Vector3(0f, 0f, 0f);
		}
		// Stores the clamped value, so pressing right on the last page stays at 2.
		curIndex = index;
		list.ScrollToItem(index, time);
		Point_Max.GetComponent<ScrollMaxPoint>().MaxPointSelect(index);
	}

	private void TurnRight()
	{
		isTurn = true;
		curIndex++;
		SetScrollToTime(curIndex, 0.1f);
		// Keeps snapping off for 0.2 s, longer than the 0.1 s scroll.
		Invoke("SetBack", 0.2f);
	}

	private void TurnLeft()
	{
		isTurn = true;
		curIndex--;
		SetScrollToTime(curIndex, 0.1f);
		Invoke("SetBack", 0.2f);
	}

	private void B_HelpStart()
	{
		Battle.Dismiss();
	}
}
