/*
 * Logs five TypeB values converted to TypeA through the explicit cast.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	void Start ()
	{
		TypeB tb = new TypeB(1,0);
		TypeA ta = (TypeA)tb;
		TypeB[] arTypeB = {new TypeB(1,0),new TypeB(2,0),new TypeB(3,0),new TypeB(4,0),new TypeB(5,0)};
		TypeA[] arTypeA = System.Array.ConvertAll(arTypeB, item => (TypeA)item);

		for(int i = 0; i < arTypeA.Length;i++)
		{
			Debug.Log(arTypeA[i].m_A+" "+arTypeA[i].m_B);
		}
	}
	
	void Update ()
	{

	}
}

public class TypeA
{
	public int m_A;
	public int m_B;

	public static explicit operator TypeA(TypeB tb){
		// Reads slots 0 and 1 of m_AB, so TypeB(3,0) becomes m_A=3 and m_B=0.
		return new TypeA{m_A=tb.m_AB[0],m_B=tb.m_AB[1]};
	}
}

public class TypeB
{
	public int[] m_AB = new int[2];

	public TypeB(int a,int b)
	{
		m_AB[0] = a;
		m_AB[1] = b;
	}
}
