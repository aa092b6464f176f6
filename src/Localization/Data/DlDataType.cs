/*
 * Two localization data kinds; TEXT is zero, the default.
 */
using Localization.Data;
using UnityEngine;

namespace Localization.Data
{
    public enum DlDataType { TEXT, IMAGE }
}
