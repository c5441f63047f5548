/*
 * Holds scene references for one result row's panel, icon and texts.
 */
using UnityEngine;

public class ResultSlot : MonoBehaviour
{
	public GameObject Panel;

	public GameObject Icon;

	public GameObject TextAmount;

	public GameObject TextNewRecord;

	public GameObject TextTitle;

	public GameObject NewIcon;
}
