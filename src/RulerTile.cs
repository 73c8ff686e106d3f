using UnityEngine;

public class RulerTile : MonoBehaviour 
{
	[SerializeField] private SpriteRenderer spRender;
	[SerializeField] private TextMesh startValueTxt;

	private float _width = 0.1f;
	private float _length = 0.1f;
    private float _startPoint;

    public float length {
		get { return _length; }
        set
        {
            _length = value;
            UpdateSpScale();
        }
	}

    public float width
    {
        get { return _width; }
        set
        {
            _width = value;
            UpdateSpScale();
        }
    }

    public float startPoint
    {
        get { return _startPoint; }
        set
        {
            _startPoint = value;
            startValueTxt.text = ((int)_startPoint).ToString();
        }
    }

    public float endPoint { get; set; }

    private void UpdateSpScale()
	{
		spRender.transform.localScale = new Vector3( width / (2*spRender.sprite.bounds.extents.x), length / (2*spRender.sprite.bounds.extents.y), 1);
	}
}
