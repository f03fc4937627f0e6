using UnityEngine;

public class BlockadeShort : MonoBehaviour {

	private bool wasHit = false;



	private void OnCollisionEnter(Collision coll)
	{
		//czy gracz uderzyl w zdasz
		if(coll.collider.tag == "Player")
		{
			//jezeli martwy to siano
			if(Stats.instance.isDead)
			{
				particleSystem.Play();
				return;
			}
			//jezeli po raz pierwszy dotykamy beczke to zwieksz stan type Stats

			if(wasHit == false)
			{
				wasHit = true;
				Stats.instance.barrelsHitCounter++;
			}
			//nadajemy sile do przodu na zdarzenie uderzenie w blokade

			rigidbody.velocity = transform.forward * 15.0f;



			//rozny kierunek odrzutu zaleznie od strony uderzenia

			if(transform.InverseTransformPoint(coll.collider.transform.position).x < -0.01f)
			{
				rigidbody.velocity += transform.right * 10.0f;
				rigidbody.AddTorque(transform.right * -3.0f + transform.up * 4.0f + transform.forward * 2.0f,ForceMode.Impulse);
			}
			else if (transform.InverseTransformPoint(coll.collider.transform.position).x > 0.01f) 
			{
				rigidbody.velocity -= transform.right * 10.0f;
				rigidbody.AddTorque(transform.right * -3.0f + transform.up * -4.0f + transform.forward * 2.0f,ForceMode.Impulse);
			}

			//jezeli gracz posiada NITRO to odrzuc blokade mocniej

			if(PickUps.instance.IsNitroActive())
			{
				rigidbody.velocity += transform.up * 2.0f;
				rigidbody.velocity += transform.forward * 5.0f;
			}
			//do it
			particleSystem.Play();


		}
	}

	private void OnCollisionStay(Collision coll)
	{
		//jeżeli gracz uderzy i poslizgnie sie z przodu to unies blokade w gore
		if(coll.collider.tag == "Player" && Stats.instance.isDead == false)
		{
			transform.Translate(Vector3.up * 4 * Time.deltaTime);
		}
	}
}
