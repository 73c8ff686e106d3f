using UnityEngine;

public class MovingHazard : MonoBehaviour 
{
    [SerializeField] float m_Speed = 1.0f;
    [SerializeField] float m_Distance = 2.0f;
    [SerializeField] Vector2 m_Direction = new Vector2(0,1);

    private bool m_Active = false;

    private Vector2 m_InitialPosition;
    private float m_CurSign = 1.0f;
    private float m_DistanceTravelled = 0.0f;

	// Use this for initialization
	protected void Start () 
    {
        m_InitialPosition.x = this.transform.position.x;
        m_InitialPosition.y = this.transform.position.y;

        m_Direction.Normalize();

        ActivateHazard();
    }
	
	// Update is called once per frame
	protected void Update () 
    {
        if ( m_Active )
        {
            Vector2 hazardPosition;
            hazardPosition.x = this.transform.position.x;
            hazardPosition.y = this.transform.position.y;

            float distance = Time.deltaTime * m_Speed;
            if ( m_DistanceTravelled + distance > m_Distance )
            {
                distance = m_Distance - m_DistanceTravelled;
                m_DistanceTravelled = m_Distance + 1.0f;
            }
            else
            {
                m_DistanceTravelled += distance;
            }

            hazardPosition += distance * m_CurSign * m_Direction;

            this.transform.position = new Vector3(hazardPosition.x, hazardPosition.y, this.transform.position.z);

            if ( m_DistanceTravelled > m_Distance )
            {
                m_DistanceTravelled = 0.0f;
                m_CurSign *= -1.0f;
            }
        }
    }

    public void ResetHazard()
    {
        Debug.Log("MovingHazard: ResetHazard");

        m_CurSign = 1.0f;
        m_DistanceTravelled = 0.0f;

        this.transform.position = new Vector3(m_InitialPosition.x, m_InitialPosition.y, this.transform.position.z);
    }

    public void ActivateHazard()
    {
        Debug.Log("MovingHazard: ActivateHazard");
        m_Active = true;
    }
}
