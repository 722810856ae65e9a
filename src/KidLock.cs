using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The grown-up gate before a purchase or an outside page: asks for the product of two random
/// numbers from 4 to 9 (16 to 81), typed on the digit buttons, so a child tapping at random passes
/// one time in a hundred. A right answer calls the granted delegate, a wrong one or closing calls
/// the denied one; both close the gate, and each opening sets its own delegates.
/// </summary>
public class KidLock : MonoBehaviour
{
	public static KidLock _Instance;

	public bool m_Opened;

	/// <summary>Shown while the gate is open. KidLock itself sits on an active object.</summary>
	public GameObject m_Panel;
	public Text m_Question;
	public Text m_Answer;
	/// <summary>The digit buttons 0 to 9, in that order.</summary>
	public Button[] m_Digits;
	public Button m_CloseButton;

	private int m_Product;
	private ActionDelegate m_Granted;
	private ActionDelegate m_Denied;

	void Awake()
	{
		_Instance = this;

		for (int i = 0; i < m_Digits.Length; i++)
		{
			int digit = i;
			m_Digits[i].onClick.AddListener(() => TypeDigit(digit));
		}
		m_CloseButton.onClick.AddListener(Close);
	}

	public void SetAccessGrantedDelegate(ActionDelegate del)
	{
		m_Granted = del;
	}

	public void SetAccessDeniedDelegate(ActionDelegate del)
	{
		m_Denied = del;
	}

	public void InitLock()
	{
		int a = Random.Range(4, 10);
		int b = Random.Range(4, 10);
		m_Product = a * b;

		m_Question.text = a + " x " + b + " = ?";
		m_Answer.text = "";
		m_Panel.SetActive(true);
		m_Opened = true;
	}

	/// <summary>
	/// Adds a digit to the answer; once it has as many digits as the product, the gate checks it.
	/// </summary>
	public void TypeDigit(int digit)
	{
		m_Answer.text += digit;
		string product = m_Product.ToString();

		if (m_Answer.text.Length == product.Length)
			CloseLock(m_Answer.text == product);
	}

	public void Close()
	{
		CloseLock(false);
	}

	void CloseLock(bool granted)
	{
		ActionDelegate del = granted ? m_Granted : m_Denied;
		m_Granted = null;
		m_Denied = null;

		m_Panel.SetActive(false);
		m_Opened = false;

		if (del != null)
			del();
	}
}
