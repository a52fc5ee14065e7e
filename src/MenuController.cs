/*
 * Holds the black cover and the back dialog. Start creates a shared cover under "Stage",
 * InitBackPanel darkens it and slides in backDiag, QuitYes leaves for scene 4, and QuitNo restores
 * the view.
 */
using UnityEngine;

using System.Security;
using System.Timers;




public class MenuController : MonoBehaviour
{
	public static  GameObject blackCover;
	
	public GameObject bCover;
	public GameObject countDown;

	public GameObject gamePlay;
	public MonoBehaviour MethodToInvoke;
	
	public GameObject backDiag;
	
	void Start ()
	{
		// The static field lets other scripts reach the one cover. The cover is widened 1.5 times
		// along x.
		blackCover = (GameObject)Instantiate(Resources.Load("Adventure/Prefabs/BlackCover"));
		blackCover.transform.localScale = new Vector3(1.5f,1,1);
		blackCover.transform.parent = GameObject.Find ("Stage").transform;
		blackCover.active = true;
	}
	
	void Update ()
	{

	}
	
	void InitBackPanel ()
	{
		GameObject obj = GameObject.Find("hexagon(Clone)");
		if(obj)
		{
			obj.GetComponent<PackedSprite>().StopAnim();
		}
		// Pauses the hexagon animation if present and makes the cover fully opaque instantly.
		iTween.FadeTo(blackCover, 1, 0);
		blackCover.active = true;
		
		
		
		iTween.MoveTo (backDiag, iTween.Hash ("position", new Vector3 (0, 0, 15), "time", 0.1f));
		
	}
	
	void QuitYes ()
	{
		GameInfo.LoadLevel = 1;
		// Sets GameInfo.LoadLevel to 1 before loading build scene 4 asynchronously.
		Application.LoadLevelAsync (4); 
	}
	
	void QuitNo ()
	{
		GameObject obj = GameObject.Find("hexagon(Clone)");
		if(obj)
		{
			obj.GetComponent<PackedSprite>().PlayAnim(0);
		}
		
		blackCover.active = false;
		// Resumes the animation, hides the cover, and slides the dialog back up to y 240.
		iTween.MoveTo (backDiag, iTween.Hash ("position", new Vector3 (0, 240, 15), "time", 0.1f));
	}

}
