/*
 * Asset type holding one road texture number per level, read by LevelLoading.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Levels/LevelsData")]
public class LevelsData : ScriptableObject
{
	public int[] levelRoad;
}
