namespace Microsoft.Xna.Framework { }
