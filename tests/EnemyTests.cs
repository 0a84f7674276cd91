using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// J35-J43: the enemies and hazards.
/// </summary>
public class EnemyTests : World
{
    // The queue as a scene holds it: the front person with the call sign, three people, and the
    // person behind; each can turn into its attack.
    public static CroudsGrupBehaviour Queue(Vector3 Position)
    {
        GameObject Group = Trigger("Queue", Position, new Vector2(0.4f, 1), "Untagged");
        for (int i = 0; i < 5; i++)
        {
            GameObject Person = Scenes.Child(Group, "Person" + i, new Vector3(0.6f - 0.4f * i, 0, 0));
            Person.AddComponent<SkeletonAnimation>();
            Person.AddComponent<MeshRenderer>();
            GameObject First = Scenes.Child(Person, i == 0 ? "CallSign" : "Attack", Vector3.zero);
            if (i == 0)
            {
                First.AddComponent<NextCanvasBehaviour>().Speed = 3;
                for (int Sign = 0; Sign < 3; Sign++)
                {
                    Scenes.Child(First, "Sign" + Sign, Vector3.zero);
                }
            }
            else
            {
                First.AddComponent<SkeletonAnimation>();
                First.SetActive(false);
            }
        }
        CroudsGrupBehaviour Queue = Group.AddComponent<CroudsGrupBehaviour>();
        Queue.CallingMaxPerMinute = 6;
        Queue.Speed = 1;
        Queue.Cracks = new GameObject("Cracks");
        Queue.Colliders = new GameObject("Colliders");
        Queue.BloodParticles = new GameObject("Blood");
        return Queue;
    }
}
