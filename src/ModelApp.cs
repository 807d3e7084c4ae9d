/*
 * A serializable pair of strings: a link and an image.
 */
using System;

[Serializable]
public class ModelApp
{
    public string link;
    public string image;
}
