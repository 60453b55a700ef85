using UnityEngine;

/// <summary>
/// Spawns single clouds at random heights, drifting left or right, at random intervals.
/// </summary>
public class WoodrowClouds : MonoBehaviour {
	public ParticleSystem[] cloudSystems;

	// when (maximum time from now) do we next emit a cloud
	public float minEmitTime = 3;
	public float maxEmitTime = 8;
	float nextEmitTime = 0;

	Vector3 basePos;

	public float maxVertDisplace = 2;

	public float minCloudSpeed = 0.5f;
	public float maxCloudSpeed = 2;

	void EmitSomething() {
		// Random.Range with ints excludes the top, so every array index can be picked.
		ParticleSystem cloudSys = cloudSystems[Random.Range(0, cloudSystems.Length)];
		// Clouds spawn at the first system's start height, e.g. up to 2 units above or below it.
		cloudSys.transform.position = basePos + Random.Range(-maxVertDisplace, maxVertDisplace) * Vector3.up;

		// launch towards us with this force
		Vector3 velo =	Random.Range(minCloudSpeed, maxCloudSpeed) * // multiply by random speed
						((0.5f > Random.value) ? 1 : -1) * // multiply by two possible directions to align with
						Vector3.right;
		float lifetime = Random.Range(4.0f, 8.0f);
		float size = 10;
		cloudSys.Emit(Vector3.zero, velo, size, lifetime, Color.white);

		// The next cloud comes 3 to 8 seconds after this one.
		nextEmitTime = Time.time + Random.Range(minEmitTime, maxEmitTime);
	}

	// Use this for initialization
	void Start () {
		basePos = cloudSystems[0].transform.position;
		EmitSomething();
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time > nextEmitTime) {
			EmitSomething();
		}
	}
}
