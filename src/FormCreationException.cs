/*
 * Serializable exception carrying only a message, for errors while creating a form.
 */
namespace SBO
{
    using System;

    [Serializable]
    public class FormCreationException : Exception
    {
        public FormCreationException(string message) : base(message)
        { }
    }
}
