/*
 * Shows the stored coin count in a label and keeps it current by listening to the preference
 * manager's coin-changed event while enabled. With animation off, each change simply rewrites the
 * label. With it on, SetTargetValue starts a count-up or count-down that Update advances in fixed
 * time steps, shaping progress with an animation curve. An optional completion callback fires once
 * the target value is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinPanel : MonoBehaviour
{
    [SerializeField]
    protected Text m_CoinText;
    [SerializeField]
    protected float m_SecondsBetweenUpdate = 0.125f;
    [SerializeField]
    protected float m_DurationPerCoin = 0.05f;
    [SerializeField]
    protected bool animate = false;

    [SerializeField]
    protected AnimationCurve m_Curve = null;

    private int m_Start = 0;
    private int m_Current = 0;
    private int m_Target = 0;

    private float m_Timer = 0f;
    private float m_Duration = 1f;
    private float m_DurationTimer = 0f;

    private Text m_TextBox = null;

    System.Action m_OnComplete = null;

    protected void Awake()
    {
        // Update and SetTargetValue write through this reference, while RefreshCoin writes
        // m_CoinText directly; both refer to the same label.
        m_TextBox = m_CoinText;
    }

    protected void Start()
    {
        
    }

    protected void OnEnable()
    {
        RefreshCoin();
        PrefManager.OnCoinChanged += OnCoinChanged;
    }

    protected void OnDisable()
    {
        // Snaps the label and target to the stored count, which also ends any running animation.
        RefreshCoin();
        PrefManager.OnCoinChanged -= OnCoinChanged;
    }

    void OnCoinChanged()
    {
        Debug.Log(PrefManager.GetCoinCount());

        if (animate)
        {
            var currentValue = m_Current;
            var toValue = PrefManager.GetCoinCount();
            Debug.Log(gameObject.GetInstanceID().ToString() + ": OnCoinChanged from " + currentValue.ToString() + " to " + toValue.ToString());
            // Duration scales with the size of the change: going from 10 to 50 coins at 0.05
            // seconds per coin takes 2 seconds.
            SetTargetValue(currentValue, toValue, m_DurationPerCoin * System.Math.Abs(toValue - currentValue));
        }
        else
        {
            RefreshCoin();
        }
    }

    public void RefreshCoin()
    {
        m_Target = PrefManager.GetCoinCount();
        m_Current = m_Target;
        Debug.Log(gameObject.GetInstanceID().ToString() + ": RefreshCoin: " + m_Current.ToString());
        m_CoinText.text = m_Current.ToString();
    }

    public void SetTargetValue(int startAmount, int target, float duration, System.Action onComplete = null)
    {
        m_Current = startAmount;
        m_Start = m_Current;
        m_Target = target;

        m_Duration = duration;
        m_DurationTimer = 0.0f;
        m_TextBox.text = m_Current.ToString();

        m_OnComplete = onComplete;
    }

    private void Update()
    {
        // Steps happen every m_SecondsBetweenUpdate seconds rather than every frame; with 0.125
        // seconds and a 2 second duration, 16 steps bring alpha to 1. Subtracting the interval
        // instead of zeroing the timer carries leftover frame time into the next step.
        if (m_Current != m_Target && m_DurationTimer <= m_Duration)
        {
            m_Timer += Time.deltaTime;

            if (m_Timer >= m_SecondsBetweenUpdate)
            {
                m_Timer -= m_SecondsBetweenUpdate;
                m_DurationTimer += m_SecondsBetweenUpdate;
                UpdateCurrent();
            }
        }
    }

    private void UpdateCurrent()
    {
        var alpha = Mathf.Clamp01(m_DurationTimer / m_Duration);
        var curveSquash = m_Curve.Evaluate(alpha);
        // Both branches give start + (target - start) * curve(alpha). The int cast truncates, so
        // going from 10 to 50 at 0.5 shows 30.
        if (m_Start < m_Current)
            m_Current = (int)(m_Start + (m_Target - m_Start) * curveSquash);
        else
            m_Current = (int)(m_Start - (m_Start - m_Target) * curveSquash);

        m_TextBox.text = m_Current.ToString();


        if (m_Current == m_Target && m_OnComplete != null)
        {
            m_OnComplete();
        }
    }
}
