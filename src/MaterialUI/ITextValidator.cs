/*
 * Validator bound to a MaterialInputField through Init, then queried through IsTextValid.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MaterialUI
{
    public interface ITextValidator
    {
        void Init(MaterialInputField materialInputField);
        bool IsTextValid();
    }
}
