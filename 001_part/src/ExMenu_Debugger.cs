/*
 * Debug buttons that overwrite saved game state in bulk. Each "All..." button sets every special
 * audience, special firework or map index, from 0 to the matching GameData count, to one state and
 * saves after each index. "AddPoint" adds 999999 points and saves, "SaveClear" calls
 * GameData.Reset, and any other button name is ignored.
 */
using UnityEngine;

public class ExMenu_Debugger : EX2D_GUIController
{
	public override void OnButtonPressed(EX2D_Button iButton)
	{
		switch(iButton.name)
		{
		case "AllVipOff":
			// i is declared in this case and reused by the later cases, because all sections of a
			// switch share one scope.
			int i = 0;
			int max = GameData.AUDIENCE_NUM;
			for (i = 0; i < max; ++i)
			{
				SpecialAudienceStatus.SetState(i, SpecialAudienceStatus.State.Locked);
				GameData.Save();
			}
			break;

		case "AllVipAppear":
			max = GameData.AUDIENCE_NUM;
			for (i = 0; i < max; ++i)
			{
				SpecialAudienceStatus.SetState(i, SpecialAudienceStatus.State.NotSatisfied);
				GameData.Save();
			}
			break;

		case "AllVipComp":
			max = GameData.AUDIENCE_NUM;
			for (i = 0; i < max; ++i)
			{
				SpecialAudienceStatus.SetState(i, SpecialAudienceStatus.State.Satisfied);
				GameData.Save();
			}
			break;

		case "AllFireOff":
			max = GameData.FIREWORKS_SPECIAL_NUM;
			for (i = 0; i < max; ++i)
			{
				FireworksStatus.SetUnlocked(i, false);
				GameData.Save();
			}
			break;

		case "AllFireOn":
			max = GameData.FIREWORKS_SPECIAL_NUM;
			for (i = 0; i < max; ++i)
			{
				FireworksStatus.SetUnlocked(i, true);
				GameData.Save();
			}
			break;

		case "AllMapOn":
			max = GameData.MAP_NUM;
			for (i = 0; i < max; ++i)
			{
				MapStatus.SetUnlocked(i, true);
				GameData.Save();
			}
			break;

		case "AllMapOff":
			max = GameData.MAP_NUM;
			for (i = 0; i < max; ++i)
			{
				MapStatus.SetUnlocked(i, false);
				GameData.Save();
			}
			break;

		case "AddPoint":
			KumaStatus.AddPoint(999999);
			GameData.Save();
			break;

		case "SaveClear":
			GameData.Reset();
			break;
		}
	}
}
