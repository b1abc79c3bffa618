/*
 * Reports a post hit, with its area and the first contact point, when a collision comes from
 * "Ball" or a FakeBall-tagged object, and resets the keeper's touch flag.
 */
using UnityEngine;

public class Pole : MonoBehaviour {
	public Area MyArea;
	
	private void OnCollisionEnter(Collision other) {
		if(other.gameObject.name.Equals("Ball")) {
			other.gameObject.GetComponent<Ball>().HitPost(MyArea, other.contacts[0].point);
			Keeper.Instance.IsTouchedTheBall = 0;
		}
		if(other.gameObject.tag.Equals("FakeBall")) {
			other.gameObject.GetComponent<Ball>().HitPost(MyArea, other.contacts[0].point);
			Keeper.Instance.IsTouchedTheBall = 0;
		}
	}
}
