/*
 * Inspector references for one album entry: new badge, icon, star, title and description.
 */
using UnityEngine;

public class AlbumSlot : MonoBehaviour
{
	public GameObject NewIcon;
	public GameObject Icon;
	
	public GameObject StarText;
	public GameObject Star;
	public GameObject TitleText; 
	public GameObject DescText;
}
