/*
 * Adds nothing to InMedKitPosition; MedicineBag's trigger checks for this exact type.
 */
using UnityEngine;

public class InMedicineBagPosition : InMedKitPosition {
	
}
