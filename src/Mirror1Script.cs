using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mirror1Script : MonoBehaviour
{
	//declare variables
	GameObject ball;
	Rigidbody2D rb;
	float speed;

	//flags to prevent constant hitting
	public bool flag = true;

	void Awake()
	{
		//find the ball and its speed
		ball = GameObject.FindGameObjectWithTag("Player");
		rb = ball.GetComponent<Rigidbody2D>();
		speed = PlayerPrefs.GetFloat("BallSpeed", 3);
	}

	IEnumerator WaitonArrive() //timer to prevent constant hitting
	{
		yield return new WaitForSeconds(0.01f);
			flag = true;
		StopCoroutine("WaitonArrive");
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		// Stays false for 0.01 seconds after a hit, so overlapping trigger calls give only one
		// turn.
		if (flag == true)
		{
			FindObjectOfType<AudioManager>().Play("MirrorReflect");
			flag = false;
			// X is tested before Y, so a diagonal ball turns by its horizontal sign; a ball at
			// rest gets no push.
			StartCoroutine(WaitonArrive());
			//check balls X and Y movements to decide the new direction
			if (rb.velocity.x > 0) //moving right
				ball.SendMessage("GainSpeed", new Vector2(0, speed));
			else if (rb.velocity.x < 0) //moving left
				ball.SendMessage("GainSpeed", new Vector2(0, -1 * speed));
			else if (rb.velocity.y > 0) //moving up
				ball.SendMessage("GainSpeed", new Vector2(1 * speed, 0));
			else if (rb.velocity.y < 0) //moving down
				ball.SendMessage("GainSpeed", new Vector2(-1 * speed, 0));
		}
	}
}
