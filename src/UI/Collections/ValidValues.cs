using System.Collections.Generic;

namespace SBO.UI.Collections {
    /// <summary>
    /// Value and description pairs to load into a combo box, keyed by value.
    /// </summary>
    public class ValidValues : Dictionary<string, string> {
    }
}
