/*
 * Draws the on-screen buttons, runs the finale and lets this object be flown with the movement
 * axes. Start Finale tightens rocketLauncher's timing, then CountDown stops it and sets
 * finaleOver. After that, Update fades in the black screen and lowers the volume until the app
 * quits.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIControl : MonoBehaviour
{
    private bool flyMode;
    public float speed;
    public RocketLauncher rocketLauncher;
    public GUITexture blackScreen;
    public bool finaleOver;
    private Vector3 pos;
    private Quaternion rot;

    public virtual void OnGUI()
    {
        if (!finaleOver)
        {
            if (GUI.Button(new Rect(1 / Screen.width + 20, Screen.height - 40, 100, 20), "Fly Mode"))
                flyMode = !flyMode;
            if (GUI.Button(new Rect(1 / Screen.width + 260, Screen.height - 40, 100, 20), "Quit App"))
                Application.Quit();
            if (GUI.Button(new Rect(1 / Screen.width + 140, Screen.height - 40, 100, 20), "Start Finale"))
            {
                rocketLauncher.timeMin = 0.1f;
                rocketLauncher.timeMax = 0.2f;
                // Each press starts another CountDown coroutine.
                StartCoroutine_Auto(CountDown());
            }
            if (flyMode || Input.GetKeyDown("f"))
                GUI.Label(new Rect(Screen.width / 2, 1 / Screen.height / 2 + 50, 100, 100), "Press F to exit/begin FlyMode!");
        }
    }

    public virtual System.Collections.IEnumerator CountDown()
    {
        // Fifteen seconds after the press the launcher is told to stop, and five seconds later
        // finaleOver hides the buttons and starts the fade.
        yield return new WaitForSeconds(15);
        rocketLauncher.stop = true;
        yield return new WaitForSeconds(5);
        finaleOver = true;
    }

    public virtual void Update()
    {
        // The app quits once the black screen's alpha reaches 0.5; rising at 0.1 per second from
        // fully transparent, that takes 5 s.
        if (!(blackScreen.color.a < 0.5f))
        {
            Application.Quit();
        }
        if (finaleOver)
        {
            var color = blackScreen.color;
            color.a += 0.1f * Time.deltaTime;
            blackScreen.color = color;
            audio.volume = audio.volume - 0.02f * Time.deltaTime;
        }
        if (flyMode)
        {
            transform.Translate(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) * Time.deltaTime * speed);
            Screen.lockCursor = true;
        }
        else
        {
            Screen.lockCursor = false;
            // Outside fly mode, the object snaps back every frame to the pose recorded in Start.
            transform.position = pos;
            transform.rotation = rot;
        }
        if (Input.GetKeyDown("f"))
            flyMode = !flyMode;
    }

    public virtual void Start()
    {
        pos = transform.position;
        rot = transform.rotation;
    }
}
