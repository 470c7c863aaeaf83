/*
 * ScriptableObject asset, created from the editor's Create menu, that holds three multi-line text
 * fields labelled Creater, Player and Skins.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EditorConfigBackUp",
	menuName = "游戏/配置备份",
	order = 0)]
public class BackUp : ScriptableObject
{
	[Header("Creater")]
	[TextArea] public string GameCreater;
    [Header("Player")]
    [TextArea] public string GamePlayer;
    [Header("Skins")]
    [TextArea] public string Skins;
}
