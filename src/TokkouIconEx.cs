/*
 * Fills one labelled tokkou icon: the label text comes from a language key, and the sprite is
 * chosen by name.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class TokkouIconEx : MonoBehaviour
{
    public UILabel typeName;
    public UISprite icon;

    public void SetIconInfo(string _typeName, string _iconName)
    {
        this.typeName.text = SingleObject<ExternalData>.instance.GetLanguageData(_typeName);
        this.icon.spriteName = _iconName;
    }
}
