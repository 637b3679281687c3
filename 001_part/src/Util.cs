/*
 * Provides small helpers: building an out-of-view GUITexture object, scaling for screens narrower
 * than 480 pixels, making weighted random picks, measuring the frame time against 60 fps, and
 * appending lines to a log file when logging is enabled.
 */
using UnityEngine;
using System.IO;
using System.Text;

public static class Util
{
	public static GameObject getImage(float z, string name) {
		GUITexture texture = new GUITexture();
		GameObject image = new GameObject();
		image.transform.position = new Vector3(0, 0, z);
		image.transform.localScale = Vector3.zero;
		image.gameObject.AddComponent(texture.GetType());
		image.guiTexture.texture = (Texture2D)Resources.Load(name);
		// With zero scale and an inset at 10000, the image starts out of view until the caller
		// moves it.
		image.gameObject.guiTexture.pixelInset = new Rect(10000, 10000, 128, 128);
		return image;
	}
	
	public static float fixRate(){
		if(Screen.width > 480)return 1.0f;
		// For example, a width of 320 gives 0.667; widths above 480 give 1.
		return (float)Screen.width / 480;
	}
	
	/// <summary>
	/// Weighted pick. For weights {1, 3}, the total is 4 and val is 0..3 (Range excludes the max);
	/// 0 picks index 0 and 1..3 pick index 1. An empty or all-zero array returns -1.
	/// </summary>
	public static int dice(int[] data){
		int total = 0;
		for(int i=0;i<data.Length;i++){
			total += data[i];
		}
		
		int val = Random.Range(0, total);
		total = 0;
		int ret = -1;
		for(int i=0;i<data.Length;i++){
			total += data[i];
			if(total > val){
				ret = i;
				break;
			}
		}
		return ret;
	}

	public static float GetFrameRate(float delta)
	{
		float standard = 1f / 60f;
		// Ratio against a 60 fps frame; a delta of 1/30 gives 2.
		return delta / standard;
	}
	
	public static void logger(string line){
		if(!Property.logging)return;
		Encoding enc = Encoding.GetEncoding("UTF-16");
		// Opens the file in append mode and closes it on every call, writing UTF-16.
		StreamWriter sw = new StreamWriter(Property.logfile, true, enc);
		sw.WriteLine(line);
		sw.Close();
	}
}
