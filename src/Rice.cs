/*
 * Turns the rice into a dish when a matching ingredient is dropped on it. While the item is over
 * the rice, releasing it destroys the item and shows only the child with the given name; leaving
 * removes the pending release action.
 */
using UnityEngine;

public class Rice : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D c)
	{
		GravityObject g = c.GetComponent<GravityObject>();
		if (g == null) return;
		ActivateObject(g, "Sushi", "Cheese");
		ActivateObject(g, "Shrim", "Shrims");
		ActivateObject(g, "Brocol", "Brocol");
		ActivateObject(g, "Mushroom", "Mushroom");
	}

	void OnTriggerExit2D(Collider2D c)
	{
		GravityObject g = c.GetComponent<GravityObject>();
		if (g == null) return;
		g.RemoveEvent(ActionType.Up, gameObject);
	}

	void ActivateObject(GravityObject go, string triggerName, string objectName)
	{
		// Matching is by substring, so any name that contains the trigger text qualifies.
		if (go.name.Contains(triggerName))
		{
			go.AddEvent(ActionType.Up, gameObject, delegate {

				Destroy(go.gameObject);
				foreach (Transform t in transform)
				{
					t.gameObject.SetActive(t.name == objectName);
				}
			} , 1);
		}
	}
}
