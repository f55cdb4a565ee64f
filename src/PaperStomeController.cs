/*
 * Drifts a sprite down and left at random speeds and tumbles it by a fixed random angle each
 * frame. It starts at a random spot above the view with random alpha. When it leaves the area it
 * wraps to the opposite edge.
 */
using UnityEngine;

public class PaperStomeController : MonoBehaviour 
{
	private Transform TF;
	private Vector3 nowPosition;

	float moveX;
	float moveY;
	float rotateX;
	float rotateY;
	float rotateZ;
	float newX;
	float newY;

	void Start () 
	{
		TF = this.transform;

		moveX = Random.Range(30,100);
		moveY = Random.Range(100,300);
		rotateX = Random.Range(0,30);
		rotateY = Random.Range(0,30);
		rotateZ = Random.Range(0,30);

		TF.localPosition = new Vector3(Random.Range (-450,450) ,Random.Range(600,1200),0);
		this.GetComponent<SpriteRenderer>().color = new Color(1,1,1 , Random.Range(0.5f,1.0f) );
	}
	
	void Update () 
	{
		nowPosition = TF.localPosition;
		newX = nowPosition.x - moveX * Time.deltaTime;
		newY = nowPosition.y - moveY * Time.deltaTime;

		// Wrap example: x of -501 jumps to 500, and y below -700 jumps to 700.
		if( newX < -500){
			newX = 500;
		}

		if( newY < -700){
			newY = 700;
		}

		TF.localPosition = new Vector3(newX , newY , 0);

		TF.Rotate(rotateX,rotateY,rotateZ);
	}
}
