/*
 * Represents one spot in or around an animal box, such as food, drink, clean, pose or outdoor,
 * that items are dropped on. In Awake it registers with the AnimalBox two levels up and loads its
 * clips into an Animation as ani0, ani1 and so on. OnItemDroppedOnBox returns the item to the
 * inventory state and checks that the box holds an animal and the item fits. HandleItem then lets
 * the animal use the item, plays a sound and raises fill, which selects the clip that shows the
 * target's state. AnimalSaveData reads and restores fill, and Reset returns it and the position to
 * their start values.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimalTarget : TargetObject
{
    /// <summary>
    /// Used by AnimalSaveData as the index into its fill array, so ids within one box should run
    /// from 0 without gaps.
    /// </summary>
    public int                      id;
    public bool                     runInsteadOfWalk;
    /// <summary>
    /// Must be true for any drop to pass IsItemAllowed.
    /// </summary>
    public bool                     receiveDropFromBox;

    AnimalBox box;
    Animation anim;
    /// <summary>
    /// Number of uses so far; a fill of n shows clip ani(n-1), and 0 shows the first frame of ani0.
    /// </summary>
    public int fill;
    public GameObject               animObject;
    public AnimationClip[]          anims;
    public AnimalTargetType         type = AnimalTargetType.Pose;

    // used for: herd of goats
    public BoxCollider              outdoorRange;
    /// <summary>
    /// Recorded in Awake and restored by Reset, since MoveInBox shifts the target around.
    /// </summary>
    public Vector3                  startPos;

    public void Awake()
    {
        startPos = transform.position;

        // register to this animal target
        bool foundBox = false;
        // Expects the hierarchy box, then an intermediate child, then this target; any other shape
        // leaves box null.
        if(transform.parent != null && transform.parent.parent != null)
        {
            box = (AnimalBox)transform.parent.parent.gameObject.GetComponent(typeof(AnimalBox));
            if(box != null)
            {
                box.AddTarget(this);
                foundBox = true;
            }
        }
        // Play targets may exist without a box without an error; other types log one.
        if(!foundBox && type != AnimalTargetType.Play)
        {
            Debug.LogError("something is wrong with the box hierarchy, that target could not find its box: " + this);
        }

        if(animObject != null)
        {
            if(animObject.animation != null)
            {
                anim = animObject.animation;
            }
            else
            {
                anim = (Animation)animObject.AddComponent(typeof(Animation));
            }
            for(int i=0; i<anims.Length; ++i)
            {
                // Clip i is stored as "ani"+i, so fill values must stay within the anims array for
                // GetAnimName to find a clip.
                anim.AddClip(anims[i], "ani"+i);
            }
        }

        // remove simple templates without dif textures
        MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
        // Accessing filter.mesh creates an instance named after the source mesh plus " Instance",
        // so this hides placeholder targets built from Unity's built-in cube.
        if(filter != null && filter.mesh.name == "Cube Instance")
        {
            MeshRenderer rend = (MeshRenderer)GetComponent(typeof(MeshRenderer));
            rend.enabled = false;
        }
    }

    /// <summary>
    /// Door and Dirt targets count as neither inside nor outside.
    /// </summary>
    public bool IsInside()
    {
        return type == AnimalTargetType.Pose || type == AnimalTargetType.Food || type == AnimalTargetType.Sleep || type == AnimalTargetType.Drink || type == AnimalTargetType.Clean;
    }

    public bool IsOutside()
    {
        return type == AnimalTargetType.Outdoor || type == AnimalTargetType.Play;
    }

    public bool IsDoor()
    {
        return type == AnimalTargetType.Door;
    }

    /// <summary>
    /// The item is set back to the inventory state before any check, so a rejected drop also
    /// returns it there.
    /// </summary>
    public void OnItemDroppedOnBox(Item _item)
    {
        MonoBehaviour.print("dropped item on box:" + box + " item:" + _item);
        _item.SetItemState(ItemState.InventoryItem);
        
        // Rejects drops on an empty box with the invalid sound before any item checks run.
        if(box.IsFree())
        {
            MonoBehaviour.print("dropping item on a target in an empty box, skipping");
            SoundPlayer.Instance.Play(SoundPlayer.ESound.Invalid);
            return;
        }

        if(IsItemAllowed(_item))
        {
            HandleItem(_item);
        }
        else
        {
            MonoBehaviour.print("drop is not allowed on this animal target");
            SoundPlayer.Instance.Play(SoundPlayer.ESound.Invalid);
        }
    }

    /// <summary>
    /// Items typed All fit every animal. This reads the box's animal without a null check, so
    /// IsItemAllowed checks for a missing animal first.
    /// </summary>
    bool IsItemTypeAllowed(Item _item)
    {
        AnimalType itemType     = _item.template.properties.animalType;
        AnimalType animalType   = box.GetAnimal().props.properties.animalType;
        return itemType == AnimalType.All || itemType == animalType;
    }

    /// <summary>
    /// Checks run in a fixed order: an animal is present, the animal type matches, the target type
    /// matches, a clean is only allowed when the bucket fits, and receiveDropFromBox is set. The
    /// full-inventory notification can therefore appear even on a target that would refuse the drop
    /// anyway.
    /// </summary>
    bool IsItemAllowed(Item _item)
    {
        if(box.GetAnimal() == null || !IsItemTypeAllowed(_item))
        {
            MonoBehaviour.print("this item is not for the animal type of this box, or the box is empty");
            return false;
        }

        AnimalTargetType itemTargetType = _item.template.targetType;
        if(itemTargetType != this.type)
        {
            // show error message
            MonoBehaviour.print("targettypes did not match: item:" + _item.template.targetType + " - target:" + this.type);
            return false;
        }

        // Disable Clean Item.. displayed and not removed if inventory is full
        if(itemTargetType == AnimalTargetType.Clean && !CanAddDirtBucket(_item))
        {
            Debug.LogWarning("looks like the inventory is full, so we cannot clean");
            Game.GetMenuController().Notify(LocaManager.GetString("CANNOT_CLEAN_WITH_FULL_INVENTORY"));
            return false;
        }

        if(!receiveDropFromBox)
        {
            MonoBehaviour.print("this target does not allow receiving the drop event from the box (ground of the box)");
            return false;
        }


        return true;
    }

    /// <summary>
    /// Food targets accept up to three uses and all others one. For example, a food target at fill
    /// 2 accepts one more item and reaches 3, and the next item is refused with no effect. An
    /// accepted item is used by the animal, a sound plays, fill rises by one and the animation
    /// follows.
    /// </summary>
    void HandleItem(Item _item)
    {
        int maximumFill = 1;
        if(this.type == AnimalTargetType.Food)
        {
            // fill up to three if value of food is 3
            // NOTE: higher value food will not remove any existing fill
            // e.g. deer: 1 carrot => 1 use, 2 apples => 2 uses
            //          (except: you want to make the animal fat ;))
            maximumFill = 3;
        }

        if(fill+1 > maximumFill)
        {
            MonoBehaviour.print("cannot drop item - maximum reached ("+this.fill+")");

            return;
        }

        box.GetAnimal().UseItem(_item);
        if(_item.template.targetType == AnimalTargetType.Clean)
        {
            // After a clean, the dirt bucket item is switched into the inventory state.
            GetDirtBucket().SetItemState(ItemState.InventoryItem);
        }


        // positive acoustic feedback
        Vector3 pos             = transform.position;

        // The young-animal sound variants are chosen from the box type, not the animal's own
        // props.
        bool notAdult           = box.type == AnimalType.Fawn || box.type == AnimalType.Foal;
        // Only Clean, Food and Drink targets have a sound; other types are silent.
        switch(this.type)
        {
        case AnimalTargetType.Clean:
        {
            SoundPlayer.ESound sound    = notAdult ? SoundPlayer.ESound.Clean_Kids : SoundPlayer.ESound.Clean;
            SoundPlayer.Instance.Play(sound, pos);
            break;
        }
        case AnimalTargetType.Food:
        {
            SoundPlayer.ESound sound    = notAdult ? SoundPlayer.ESound.Feed_Kid : SoundPlayer.ESound.Feed;
            SoundPlayer.Instance.Play(sound, pos);
            break;
        }
        case AnimalTargetType.Drink:
        {
            SoundPlayer.ESound sound    = notAdult ? SoundPlayer.ESound.Drink_Kid : SoundPlayer.ESound.Water;
            SoundPlayer.Instance.Play(sound, pos);
            break;
        }
        }

        ++fill;
        PlayFillAni();
    }

    /// <summary>
    /// At fill 0 the first frame of ani0 is sampled and the animation stopped, so it shows the
    /// empty state without playing. For larger fills the clip ani(fill-1) plays, so fill 2 plays
    /// ani1.
    /// </summary>
    public void PlayFillAni()
    {
        if(anim != null)
        {
            string animName = GetAnimName();

            // stop anim if it is not animating
            if(fill <= 0)
            {
                anim.Play(animName);
                // sample the animation to get the value of the first frame
                anim.Sample();
                // prevent the animation from progressing further
                anim.Stop();
            }
            else
                anim.Play(animName);
        }
    }

    string GetAnimName()
    {
        if(fill <= 0)
            return "ani0";
        else
            return "ani"+(fill-1);
    }

    /// <summary>
    /// Jumps the current clip to its end and samples it, showing the final pose without the
    /// animation running.
    /// </summary>
    public void SkipAni()
    {
        if(anim != null)
        {
            string animName         = GetAnimName();
            anim[animName].time     = anim[animName].length;
            anim.Sample();
        }
    }

    /// <summary>
    /// A clean target in an empty box starts at fill 1 and every other target at 0. The clip here
    /// is "ani"+fill, so that clean target shows the first frame of ani1 while the others show
    /// ani0.
    /// </summary>
    public void Reset()
    {
        // clean is a special case: it uses a bucket
        // other animal target types initial fill value is 0
        if(type == AnimalTargetType.Clean && box.IsFree())
            fill = 1;
        else
            fill = 0;

        if(anim != null)
        {
            string animName = "ani" + (fill);
            anim.Play(animName);
            anim.Sample();
            anim.Stop();
        }

        transform.position = startPos;
    }

    /// <summary>
    /// Places the target at a random x/z within half the range's size on each side of the range
    /// object's position, keeping its current height; targets without outdoorRange stay put. With
    /// size.x 4 the x offset falls in -2..2.
    /// </summary>
    public void MoveInBox()
    {
        // NOTE: right now, this will only work with the goats...

        if(outdoorRange == null)
            return;

        float x             = outdoorRange.size.x/2;
        float z             = outdoorRange.size.z/2;
        Vector3 pos         = this.transform.position;
        pos.x               = Random.Range(-x, x) + outdoorRange.transform.position.x;
        pos.z               = Random.Range(-z, z) + outdoorRange.transform.position.z;

        this.transform.position = pos;
    }

    /// <summary>
    /// Switches the item into the inventory state for the fullness check and then restores its
    /// previous state. A clean is allowed when the inventory has room or the dirt bucket is already
    /// in it.
    /// </summary>
    private bool CanAddDirtBucket(Item _item)
    {
        ItemState itemState = _item.GetItemState();

        _item.SetItemState(ItemState.InventoryItem);
        bool isFull  = Inventory.IsFull();
        _item.SetItemState(itemState);

        if(!isFull)
        {
            MonoBehaviour.print("free space in inventory for new dirt bucket");
            return true;
        }

        Item dirtBucket = GetDirtBucket();
        if(dirtBucket.GetItemState() == ItemState.InventoryItem)
        {
            MonoBehaviour.print("dirt bucket already in inventory");
            return true;
        }

        MonoBehaviour.print("cannot add dirt bucket");
        return false;
    }

    /// <summary>
    /// Returns the first inventory item whose target type is Dirt, or null after logging an error
    /// when none exists.
    /// </summary>
    Item GetDirtBucket()
    {
        List<Item> items = Inventory.GetItems();
        for(int i=0; i<items.Count; ++i)
        {
            if(items[i].template.targetType == AnimalTargetType.Dirt)
                return items[i];
        }
        Debug.LogError("there is no dirt bucket, which should never happen");
        return null;
    }
}
