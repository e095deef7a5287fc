/*
 * Shows the overall condition of the animal in the box the camera targets as a progress bar and
 * bursts heart particles when that value changes while the bar stays visible. A lastValue of -1
 * means nothing has been shown yet, so the first reading after Hide or startup only sets the bar.
 */
using UnityEngine;

public class AnimalTotalCondition : MonoBehaviour
{
    UIProgressBar bar;
    float lastValue = -1;
    CameraControl cameraControl;
    ParticleSystem particle;

    public void Awake()
    {
        bar             = GetComponentInChildren<UIProgressBar>();
        cameraControl   = Camera.main.GetComponent<CameraControl>();

        // Needs a scene object with this exact name; its particles start inactive.
        particle                = GameObject.Find("particle_hearts_totalAnimalCondition").GetComponentInChildren<ParticleSystem>();
        particle.gameObject.active = false;
    }

    public void OnEnable()
    {
        // MUST UPDATE: used if this object is disabled (i.e. while fading)
        UpdateBar();
    }
    
    public void Update()
    {
        // Turns the particle object off once its emitted particles have died out.
        if(particle.gameObject.active && !particle.IsAlive())
        {
            particle.gameObject.active = false;
        }

        // During a camera fade or with no target, the bar is hidden and lastValue reset, so no
        // particle fires when it reappears.
        if(cameraControl.IsFading() || cameraControl.currentTarget == null)
        {
            Hide();
            return;
        }

        UpdateBar();
    }

    void UpdateBar()
    {
        if(cameraControl.currentTarget == null)
            return;

        AnimalBox box       = cameraControl.currentTarget.gameObject.GetComponent<AnimalBox>();
        if(box == null || box.IsFree())
        {
            Hide();
            return;
        }

        float value = box.GetAnimal().props.GetOverallAnimalCondition();
        bar.fill    = value;
        this.bar.gameObject.SetActiveRecursively(true);

        // Example: a value of 0.6 after a shown 0.5 emits hearts, but 0.6 right after Hide, when
        // lastValue is -1, does not.
        if(value != lastValue && lastValue >= 0)
        {
            ShowParticle(box.GetAnimal().transform);
        }

        lastValue = value;
    }

    void Hide()
    {
        bar.gameObject.SetActiveRecursively(false);
        lastValue   = -1;
    }

    void ShowParticle(Transform _parent)
    {
        particle.transform.position = _parent.position;
        particle.gameObject.active = true;
        particle.Clear();
        // Clears old particles first so each change gives one fresh burst of 10.
        particle.Emit(10);
    }
}
