/*
 * Inspector references for one achievement row: icon, title, value, scroll bar and star icons.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementSlot : MonoBehaviour
{
	public GameObject Icon;
	public GameObject TitleText;
	public GameObject ValueText;
	public GameObject ScrollBar;
	public List <GameObject> StarIcon;
}
