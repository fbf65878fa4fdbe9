/*
 * Serializable pair of an on switch and an Effect to send.
 */
using System;

[Serializable]
public class ContainerEffect
{
    public bool on;
    public Effect properties;
}
