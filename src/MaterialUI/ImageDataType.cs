/*
 * Tells whether image data is a Sprite or a VectorImage.
 */
using UnityEngine;

namespace MaterialUI
{
    public enum ImageDataType
    {
        Sprite,
        VectorImage
    }
}
