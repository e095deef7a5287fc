/*
 * Holds what sets one animal variant apart from its shared base prefab: a portrait, a body texture
 * and identity props. CopyFromAnimal captures these from an existing Animal. CopyToAnimal, which
 * AnimalFactory.CreateAnimal calls on each fresh instance, writes them back and puts modelTexture
 * on every skinned mesh renderer.
 */
using UnityEngine;

public class AnimalVariation : MonoBehaviour
{
    public Texture2D                portraitTexture;
    public Texture                  modelTexture;
    public int                      prefabId;
    public bool                     gender;
    public int                      age;
    public string                   nameLocaId;
    public string                   storyLocaId;
    public AnimalIllness            illness;
    public Properties               properties;
    public Animal                   basePrefab;

    public void CopyFromAnimal(Animal _animal)
    {
        portraitTexture             = _animal.portrait;
        
        modelTexture                = GetTextureFromPrefab(_animal.gameObject);

        prefabId                    = _animal.props.prefabId;
        gender                      = _animal.props.gender;
        age                         = _animal.props.age;
        nameLocaId                  = _animal.props.nameLocaId;
        storyLocaId                 = _animal.props.storyLocaId;
        illness                     = _animal.props.illness;

        // A fresh Properties receives the type and the applied values, so later changes to the
        // variation's properties do not go through this object into the animal's.
        properties                  = new Properties();
        properties.animalType       = _animal.props.properties.animalType;
        properties.Apply(_animal.props.properties);
    }

    public void CopyToAnimal(Animal _animal)
    {
        _animal.portrait            = portraitTexture;
        SkinnedMeshRenderer[] rends = _animal.GetComponentsInChildren<SkinnedMeshRenderer>();
        for(int i=0; i<rends.Length; ++i)
        {
            // Renderer.material gives each renderer its own material instance, so setting the
            // texture leaves the shared material asset unchanged.
            rends[i].material.mainTexture = modelTexture;
        }

        _animal.props.prefabId      = prefabId;
        _animal.props.gender        = gender;
        _animal.props.age           = age;
        _animal.props.nameLocaId    = nameLocaId;
        _animal.props.storyLocaId   = storyLocaId;
        _animal.props.illness       = illness;

        _animal.props.properties.animalType = properties.animalType;
        _animal.props.properties.Apply(properties);
    }

    /// <summary>
    /// Instantiates a temporary copy, reads the main texture of the first skinned renderer's shared
    /// material and destroys the copy at once. Returns null when there is no skinned renderer.
    /// </summary>
    Texture GetTextureFromPrefab(GameObject _obj)
    {
        GameObject tempGameObject       = GameObject.Instantiate(_obj) as GameObject;
        SkinnedMeshRenderer rend        = tempGameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        Texture resTexture              = null;
        if(rend != null)
        {
            resTexture                  = rend.sharedMaterial.mainTexture;
        }
        DestroyImmediate(tempGameObject);

        return resTexture;
    }
}
