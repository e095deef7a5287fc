/*
 * Stores inspector links to a previous and a next GameObject.
 */
using UnityEngine;

public class GameObjectLinkedList : MonoBehaviour
{
    public GameObject prev;
    public GameObject next;
}
