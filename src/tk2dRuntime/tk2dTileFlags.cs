/*
 * Declares tile flip and rotation bit flags, and an interface for objects that report using a
 * sprite collection and can be forced to build.
 */
using System;
using UnityEngine;

[Flags]
public enum tk2dTileFlags
{
    None = 0,
    /// <summary>
    /// Flags occupy bits 24 to 26, leaving bits 0 to 23 free of these flags.
    /// </summary>
    FlipX = 1 << 24,
    FlipY = 1 << 25,
    Rot90 = 1 << 26,
}

namespace tk2dRuntime
{
    public interface ISpriteCollectionForceBuild
    {
        bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
        void ForceBuild();
    }
}
