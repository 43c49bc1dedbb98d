/*
 * Attribute that names the message a method handles; one method may carry several of these
 * attributes.
 */
using System;

[AttributeUsage(AttributeTargets.Method, AllowMultiple=true)]
public sealed class MessengerCallback : Attribute
{
    public String Message;
}
