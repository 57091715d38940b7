/*
 * Downloads an image from a URL in a coroutine and shows it on whichever of the sprite renderer
 * and UI image fields are set. Only the latest request can change the picture, because each new
 * load and destroying the component stop any download still in progress.
 */
using UnityEngine;
using System.Collections;

public class CImageLoader : MonoBehaviour {

    public SpriteRenderer _SpriteRenderer;
    public UnityEngine.UI.Image _Image;
    
    public void LoadImage(string imageURL){
        Debug.Log("Loading image with url " + imageURL);
        // Stops any earlier download, so that a slower older response cannot replace a newer
        // picture.
        StopAllCoroutines();
        StartCoroutine(LoadImageFromURL(imageURL));
    }
    
    private IEnumerator LoadImageFromURL(string url){
        WWW www = new WWW(url);
        yield return www;

        // On error or with no texture, the current picture is left unchanged.
        // Each read of www.texture builds a new texture, so it is read once.
        Texture2D texture = www.error == null ? www.texture : null;
        if (texture != null){
            if (_SpriteRenderer != null){
                ReLoadSpriteWithTexture(texture);
            }
            if (_Image != null){
                ReloadImageWithTexture(texture);
            }
        }
    }

    private void ReLoadSpriteWithTexture(Texture2D texture){
        Rect rect = new Rect(0, 0, texture.width, texture.height);
        // Keeps the current sprite's pixels-per-unit so the new picture keeps the same world
        // scale; this needs the renderer to already hold a sprite.
        _SpriteRenderer.sprite = Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f), _SpriteRenderer.sprite.pixelsPerUnit);
    }
    
    private void ReloadImageWithTexture(Texture2D texture){
        Rect rect = new Rect(0, 0, texture.width, texture.height);
        // Uses overrideSprite, so the assigned sprite stays set underneath.
        _Image.overrideSprite = Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f));
    }

     private void OnDestroy(){
        StopAllCoroutines();
    }
}
