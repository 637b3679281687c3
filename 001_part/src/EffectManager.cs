/*
 * Spawns effect objects by cloning prefabs held on the single instance returned by GetInstance.
 * Name cut-ins show the given text and go either under the UI object, where they are animated, or
 * under a given parent at a given position. Good popups are picked by type index and get a chain
 * count. No state is kept between calls.
 */
using UnityEngine;

public class EffectManager : EL_Singleton<EffectManager> {

	public GameObject UIManager;

	public GameObject FireworksNameCutin;

	public GameObject IconCollectLocator;

	/// <summary>
	/// Indexed directly by the type argument of GenerateGoodEffect.
	/// </summary>
	public GameObject[] GoodPopups;

	protected override void Initialize()
	{
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//フィーバー時に名前表示する演出を発生させる
	public static void GenerateFireworksNameCutin( string name )
	{
		//UIを親にする
		Transform fireworks_parent = EffectManager.GetInstance().UIManager.transform;
		GameObject nameCutin = (GameObject)Object.Instantiate( EffectManager.GetInstance().FireworksNameCutin );
		nameCutin.transform.parent = fireworks_parent;
		exSpriteFont font = nameCutin.GetComponent< exSpriteFont >();
		font.text = name;
		// Only this overload plays the clip; the positioned overload leaves it unplayed.
		nameCutin.animation.Play("FireworksNameCutin");
	}
	
	//フィーバー時に名前表示する演出を発生させる
	public static void GenerateFireworksNameCutin( string name, Transform parent, Vector3 pos )
	{
		//引数の親にする
		GameObject nameCutin = (GameObject)Object.Instantiate( EffectManager.GetInstance().FireworksNameCutin );
		nameCutin.transform.parent = parent;
		nameCutin.transform.position = pos;
		// Moves the clone 600 units along world negative z from pos.
		nameCutin.transform.position += (Vector3.forward * -600.0f);
		exSpriteFont font = nameCutin.GetComponent< exSpriteFont >();
		font.text = name;
	}
	
	public static void GenerateGoodEffect( int type , int count, Transform parent )
	{
		//クールは専用エフェクト無し
		if( type >= EffectManager.GetInstance().GoodPopups.Length ) return;
		GameObject good = (GameObject)Object.Instantiate( EffectManager.GetInstance().GoodPopups[ type ] );
		good.transform.parent = parent;
		GoodEffectTransition trans = good.GetComponent<GoodEffectTransition>();
		// The chain count is set only on prefabs that carry this component.
		if( trans != null )
		{
			trans.chainsNum = count;
		}
		
	}
}
