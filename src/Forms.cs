/*
 * Holds one form field's name and value. The constructor sets both, and both are public fields.
 */
using System;

// Formularfeld mit Name und Wert
[Serializable]
public class Forms
{
    public string formName;
    public string formValue;

    public Forms(string formName, string formValue)
    {
        this.formName = formName;
        this.formValue = formValue;
    }
}
