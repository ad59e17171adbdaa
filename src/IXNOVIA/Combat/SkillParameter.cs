/*
 * One configurable skill number with a Grow value and an editor note.
 */
using UnityEngine;
using Sirenix.OdinInspector;
namespace IXNOVIA.Combat
{
    public class SkillParameter
    {
        public float Value;
        public float Grow;
        public string Note = "备注";
    }

}
