using UnityEngine;

public class RotatingHazard : MonoBehaviour 
{
    [SerializeField]float m_AngularSpeed = 10.0f;

    private bool m_Active = false;
    private float m_InitialRotation;

	// Use this for initialization
	protected void Start () 
    {
        m_InitialRotation = this.transform.eulerAngles.z;

        ActivateHazard();
    }
	
	// Update is called once per frame
	protected void Update () 
    {
        if ( m_Active )
        {
            this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x,this.transform.eulerAngles.y,this.transform.eulerAngles.z + m_AngularSpeed * Time.deltaTime);
        }
    }

    public void ResetHazard()
    {
        this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x,this.transform.eulerAngles.y,m_InitialRotation);
    }

    public void ActivateHazard()
    {
        m_Active = true;
    }
}
