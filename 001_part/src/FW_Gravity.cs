using UnityEngine;

/// <summary>
/// Adds upward force each frame; after time seconds it fades to black and slows down.
/// </summary>
public class FW_Gravity : MonoBehaviour {
public float force;
public float time;
bool startDrag;
float elapsed;
Color col = Color.white;
public bool useColors = true;
public float addForceAmount = 10;

	// Use this for initialization
	void Start () {
	if (useColors)
		{
			// The colour must be set through SetColor before Start, or the default white is used.
			renderer.material.color = col;
		}
	elapsed =0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (rigidbody)
		rigidbody.AddForce(0,force,0);
		elapsed += Time.deltaTime;
		if (elapsed >= time) startDrag = true;
	
	 if (startDrag == true)
		{
			renderer.material.color = Color.Lerp(renderer.material.color ,Color.black,Time.deltaTime * 3.5f);
			rigidbody.drag+=0.15f;
			force -= addForceAmount;
			// Destroyed when red nears zero, so a colour with no red goes on the first fading
			// frame.
			if(renderer.material.color.r <=0.01f)
			{
				Destroy(gameObject);
			}
		}
	}

	public void SetColor(Color color)
	{ 
		col = color;
	}
}
