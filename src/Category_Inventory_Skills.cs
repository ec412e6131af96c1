/*
 * Skills page under the inventory category that lists every skill, learned ones first and then the
 * rest. It rebuilds on activation when isDirty is set or no rows exist.
 */
using System;
using System.Collections.Generic;

namespace Tallowmere2
{
    public class Category_Inventory_Skills : Category
    {
        public bool isDirty;


        public override CategoryID ID => CategoryID.Inventory_Skills;
        public override Category ParentCategory => game.GetCategory(CategoryID.Inventory);
        public override string Name => GetString("Skill_Skills");
        public override string Description => GetString("Skill_Skills_Description");
        public override string ConfirmText => GetString("COMMON_View");


        public override void OnBecameActiveCategory()
        {
            if (isDirty || items.Count == 0)
            {
                isDirty = false;

                ClearItems();

                // Collects learned SkillIDs so the second pass can skip them; for example, learned
                // {A} and database {A, B} gives A in the learned group and B in the
                // not-yet-learned group.
                HashSet<SkillID> learnedSkillIDs = new HashSet<SkillID>();

                CreatureStruct playerCreatureStruct = canvasMenu.CurrentPlayer.playerStruct.CreatureStruct;
                foreach (var kvp in playerCreatureStruct.skills)
                {
                    Skill skill = kvp.Value;
                    learnedSkillIDs.Add(skill.SkillID);
                    CategoryItem newCategoryItem_learned = CreateCategoryItem("skill", new Action_ViewSkill(skill));
                    newCategoryItem_learned.itemGroup = db.categoryItemGroup_learned;
                }

                // Database skills are walked in dictionary order and only those absent from the
                // set are added, so no skill appears twice.
                foreach (var kvp in db.dict_skills)
                {
                    Skill skill = kvp.Value;
                    if (!learnedSkillIDs.Contains(skill.SkillID))
                    {
                        CategoryItem newCategoryItem_notYetLearned = CreateCategoryItem("skill", new Action_ViewSkill(skill));
                        newCategoryItem_notYetLearned.itemGroup = db.categoryItemGroup_notYetLearned;
                    }
                }
            }
        }
    }
}
