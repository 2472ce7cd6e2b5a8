/*
 * A mouse-event type bound to MemoryGameElement; it adds no members to GenericMouseEvent.
 */
using UnityEngine;


public class MemoryGameElementEvent : EduUtils.Events.GenericMouseEvent<MemoryGameElement> {

}
