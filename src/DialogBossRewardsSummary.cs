using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Explains the boss rewards and lists the ruby reward of every boss, one label per boss, with a
/// close button.
/// </summary>
public class DialogBossRewardsSummary : DialogBase
{
	public tk2dUIItem closeButton;
	public TMPro.TextMeshPro headingLabel;
	public TMPro.TextMeshPro descLabel;
	public GameObject rowsParent;
	public float rowGapVertical = 20f;
	
	
	private void OnEnable()
	{
		closeButton.OnClick += HandleCloseClicked;
	}
	
	
	private void OnDisable()
	{
		closeButton.OnClick -= HandleCloseClicked;
	}
	
	
	public override void SetData( IGuiData theDialogData )
	{
		base.SetData(theDialogData);
		
		headingLabel.text = L.Get("BossRewardsSummary");
		descLabel.text = L.Get("BossRewardsSummaryDesc");
		
		// One row per boss, e.g. "Giant Mole: 50 rubies", going down from rowsParent.
		List<DefBoss> bossDefs = Singleton<DefDataManager>.Instance.GetBossDefs();
		for( int i = 0; i < bossDefs.Count; i++ )
		{
			DefBoss bossDef = bossDefs[i];
			TMPro.TextMeshPro rowLabel = Helpers.CreateInstance<TMPro.TextMeshPro>("BossRewardsSummaryRow", rowsParent.transform);
			rowLabel.text = bossDef.name + ": " + L.Get("BossRubies").Replace("[num]", bossDef.rubyReward.ToString());
			rowLabel.transform.SetLocalPositionY(-i * rowGapVertical);
		}
	}
	
	
	private void HandleCloseClicked()
	{
		CloseDialog();
	}
}
