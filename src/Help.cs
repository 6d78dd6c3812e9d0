using UnityEngine;

// The help system: each child is a page, named by its topic.

public class Help : MonoBehaviour
{
	public void Show( string topic )
	{
		foreach(Transform page in transform)
		{
			page.gameObject.SetActive( page.name.Equals( topic ) );
		}
	}
}
