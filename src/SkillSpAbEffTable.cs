/*
 * Loads the ConfigSkillSpAbEff table, indexes it by Type after each load, and maps a skill type
 * and an effect step to a resource path. The public lookup narrows the skill type to a byte, picks
 * the record's Step1 to Step6 name, and joins that name to the record's Folder.
 */
using UnityEngine;
using System.Collections.Generic;
using FendaRel;
using FileHelpers;
using MeltaNix;

public class SkillSpAbEffTable : GConfigDataTable<SkillSpAbEffRecord>
{
    public SkillSpAbEffTable () : base( "ConfigSkillSpAbEff" )
    {
    }

    internal List<SkillSpAbEffRecord> GetAllConfig()
    {
        return records;
    }

    SkillSpAbEffRecord GetSkillSpAbEff(byte type)
    {
        return this.FindRecordByIndex<byte>("Type", type);
    }

    public string GetSkillSpAbEff(SkillWeaponType skillType, SkillEffectStep step)
    {
        SkillSpAbEffRecord skillSpAbEff = GetSkillSpAbEff((byte)skillType);
        if (skillSpAbEff == null)
        {
            // An unknown type and a step with no name both give an empty string, never null.
            return string.Empty;
        }

        string stepName = string.Empty;

        // A step outside Step1 to Step6 leaves stepName empty, so it also returns an empty string.
        switch (step)
        {
            case SkillEffectStep.Step1:
                stepName = skillSpAbEff.Step1;
                break;

            case SkillEffectStep.Step2:
                stepName = skillSpAbEff.Step2;
                break;

            case SkillEffectStep.Step3:
                stepName = skillSpAbEff.Step3;
                break;

            case SkillEffectStep.Step4:
                stepName = skillSpAbEff.Step4;
                break;

            case SkillEffectStep.Step5:
                stepName = skillSpAbEff.Step5;
                break;

            case SkillEffectStep.Step6:
                stepName = skillSpAbEff.Step6;
                break;
        }

        if (string.IsNullOrEmpty(stepName))
        {
            return string.Empty;
        }

        // Folder and step name are joined as they are, with no separator added between them.
        return skillSpAbEff.Folder + stepName;
    }

    protected override void OnDataLoaded()
    {
        // Builds the Type index that the private lookup searches.
        RebuildIndexField<byte>("Type");
    }
}
