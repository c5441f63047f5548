/*
 * Holds references to a cloud item's icon, star, title and description objects.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {

	public GameObject NewIcon;
	public GameObject Icon;
	public GameObject StarText;
	public GameObject Star;
	
	public GameObject TitleText;

	public GameObject DescText;

}
