/*
 * A slot that behaves exactly as CharacterTrigger, under its own component type.
 */
using UnityEngine;
public class MouthToothTrigger : CharacterTrigger {
}
