/*
 * Homing projectile. Start picks which PlayMaker global position it chases; Update turns it toward
 * that point, speeds it up once lined up, moves it, and destroys it on arrival.
 */
using UnityEngine;

public class Missile_Bomb_Move : MonoBehaviour
{
    public float m_speed = 1.0f;
    public float m_RotSpeed = 10f;
    public float acceleration = 5.0f;

	public Vector3 m_TargetPos;

	void Start()
	{
		// The level number is the scene index minus 2. On multiples of 5 (e.g. scene 12 gives 10)
		// it always chases PlayerPos; otherwise only when spawned at positive z.
		int _currentLevel = Application.loadedLevel - 2;
		if (_currentLevel % 5 == 0)
		{
			atEnemyArea = true;
		}
		else if (gameObject.transform.position.z > 0)
		{
			atEnemyArea = true;
		}
		else
		{
			atEnemyArea = false;
		}	
	    
	    Debug.Log("_currentLevel" + _currentLevel);
    }

	
	public bool isArravel;

    bool atEnemyArea;
	void Update()
	{
		if (atEnemyArea == true)
		{
			m_TargetPos =  HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmVector3("PlayerPos").Value;
		}
		else if (atEnemyArea == false)
		{
			m_TargetPos =  HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmVector3("EnemyPos").Value;
		}

		Vector3 targetDir = (m_TargetPos - transform.position).normalized;
		// Angle in degrees, scaled by m_RotSpeed: 90° at 10 gives 9, so each frame turns
		// deltaTime/9 of the way. Under 0.1 it snaps on and accelerates.
		float angle = Vector3.Angle(transform.forward, targetDir) / m_RotSpeed;
		if (angle > 0.1f || angle < -0.1f)
		{
			transform.forward = Vector3.Slerp(transform.forward, targetDir, Time.deltaTime / angle).normalized;
		}
		else
		{
			m_speed += acceleration * Time.deltaTime;
			transform.forward = Vector3.Slerp(transform.forward, targetDir, 1.0f).normalized;
		}

		transform.position += transform.forward * m_speed * Time.deltaTime;

		// Arrival compares x and z rounded to tenths and ignores height: 1.04 and 0.96 both round
		// to 10.
		if (Mathf.Round(10.0f*transform.position.x) == Mathf.Round(10.0f*m_TargetPos.x) && Mathf.Round(10.0f*transform.position.z) == Mathf.Round(10.0f*m_TargetPos.z))
		{
			isArravel = true;
			Destroy(this.gameObject);
			Debug.Log("isArravel" + isArravel.ToString());
		}
	}
}
