/*
 * Lets a component expose an OptionDataList that can be both read and set.
 */
using UnityEngine.UI;

namespace MaterialUI
{
    public interface IOptionDataListContainer
    {
    
        OptionDataList optionDataList { get; set; }
    
    }
}
