/*
 * Draws swipe strokes from a single touch. Each moved frame extends a LineRenderer and puts to
 * sleep any "Star00" collider under the finger, recording it in slice_star_objects. Releasing
 * timestamps the stroke and queues it in line_objects, and Update later destroys it after about
 * two seconds. Separately, a random star prefab spawns every 0.2 seconds, and OnGUI prints the
 * debug text.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Gesture : MonoBehaviour 
{
    private List<Vector3> current_mouse_positions;
    private bool mouse_down = false;
    /// <summary>
    /// Vertex count of the stroke being drawn; it grows by one per moved frame and is reset to zero
    /// on release.
    /// </summary>
    private int count;
    private UnityEngine.Camera camera;

    private List<LineTime> line_objects = new List<LineTime>();
    private LineTime line_object;

    private string text = "THIS IS TEXT FIELD...";

	private System.Collections.Generic.List<GameObject> star_objects = new List<GameObject>();
	
	private float time_space = 0.0f;
	
	private System.Random random = new System.Random();
	
	private System.Collections.Generic.List<GameObject> slice_star_objects = new List<GameObject>();
	
    void Start ()
    {
        camera = Camera.mainCamera;
    }

    void Update()
    {
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Application.Quit();
		}
		
		// Only exactly one touch counts as drawing; zero touches or a second finger fall to the
		// else branch and end the stroke.
		if (Input.touchCount == 1)
        {
            if (mouse_down == false)
            {
                line_object = new LineTime();
                mouse_down = true;
                current_mouse_positions = new List<Vector3>();
                line_object.Line = Instantiate(Resources.Load("Line")) as GameObject;
                text = "IS MOUSE DOWN...";
            }
            
			//iOS平台
			Touch touch = Input.GetTouch(0);
			Vector3 vector3 = new Vector3(touch.position.x, touch.position.y, 0);
			
            Vector3 screen_coordinate = camera.ScreenToWorldPoint(vector3);
            // Forces z to 0 so every stroke vertex lies in the z = 0 plane.
            screen_coordinate = new Vector3(screen_coordinate.x, screen_coordinate.y, 0);
            
			if (touch.phase == TouchPhase.Moved)
			{
                text = screen_coordinate.ToString();
                count++;
                line_object.Line.GetComponent<LineRenderer>().SetVertexCount(count);
                line_object.Line.GetComponent<LineRenderer>().SetPosition(count - 1, screen_coordinate);

                Ray ray = UnityEngine.Camera.mainCamera.ScreenPointToRay(vector3);
                RaycastHit hitInfo;
				
                if (Physics.Raycast(ray, out hitInfo) && hitInfo.collider.name.Contains("Star00"))
                {
					GameObject game_object = hitInfo.collider.gameObject;
					game_object.GetComponent<StarControl>().Sleep();
					slice_star_objects.Add(hitInfo.collider.gameObject);
                }
                current_mouse_positions.Add(screen_coordinate);
            }
        }
        else
        {
            if (mouse_down == true)
            {
                text = "IS MOUSE UP...";
                count = 0;
                mouse_down = false;
                line_object.Time = System.DateTime.Now;
                line_objects.Add(line_object);
                line_object = null;
                text = "LINE CREATED...<" + current_mouse_positions.Count + ">";
                current_mouse_positions = null;
            }
        }
        
        for (int i = 0; i < line_objects.Count; i++)
        {
            DateTime date_time = DateTime.Now;
            TimeSpan time_span = date_time - line_objects[i].Time;
            // Uses only the minute and second parts of the age, so a stroke goes once two whole
            // seconds have passed. At 1.9 s this gives 0 + 1, which is not over 1, so the stroke
            // stays; at 2.0 s it gives 2 and the stroke is destroyed.
            if ((time_span.Minutes * 60 + time_span.Seconds) > 1)
            {
                Destroy(line_objects[i].Line);
                line_objects.RemoveAt(i);
            }
        }
		
		time_space += Time.deltaTime;
		if (time_space >= 0.2f)
		{	
			time_space = 0;
			// random.Next(1, 5) returns 1 to 4, so the loaded prefab is one of Stars/Star001 to
			// Stars/Star004.
			star_objects.Add(Instantiate(Resources.Load("Stars/Star00" + random.Next(1 , 5))) as GameObject);
		}
		
		
    }
	
    void OnGUI()
    {
        GUI.Label(new Rect(0, 0, Screen.width, 30), text);
        GUI.Label(new Rect(Screen.width / 2 - 50, Screen.height - 20, 100, 30), "Gesture Test");
    }
}
