using UnityEngine;

/// <summary>
/// Inspector-wired button that opens the detail view for zenterixId.
/// </summary>
public class KursButton : MonoBehaviour
{
	/// <summary>
	/// Header has no effect here because the field is private and not serialized.
	/// </summary>
	[Header("ZenterixManager")]
    private ZenterixManager zenterixManager;
	
	[Header("ZENTERIX ID")]
    public string zenterixId = "test";

    void Awake()
    {
        zenterixManager = FindObjectOfType<ZenterixManager>();
    }

    public void ButtonClick()
    {
		zenterixManager.LadeZenterixDetailansicht(zenterixId);
    }
}
