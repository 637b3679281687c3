/*
 * Holds three-slot arrays per album row, filled by column index.
 */
using UnityEngine;

public class Album_ScrollElement : MonoBehaviour {
    public EX2D_Button[] Buttons;
    public GameObject[] IconLocator;
    public exSpriteFont[] RankTexts;

	public exSprite[] HardBadge;

	void Start () {
	}
	
	void Update () {
	}
}
