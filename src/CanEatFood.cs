/*
 * Answers whether a character will eat this object: it must be marked eatable and the character
 * must not be on the refusal list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CanEatFood : MonoBehaviour
{
    public List<Character> m_CharacterLikeEat = new List<Character>();
    public List<Character> m_CharactersWontEat = new List<Character>();
    public bool m_Eatable = true;

    public bool CanEat(Character c)
    {
        return m_Eatable && CharacterEat(c);
    }

    bool CharacterEat(Character c)
    {
        return !m_CharactersWontEat.Contains(c);
    }
}
