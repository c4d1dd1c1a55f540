/*
 * Picks a random comment line for a score grade from inspector-configured Grade entries; Instance
 * is set in Start, not Awake, and cleared in OnDisable, so it is null before Start and while
 * disabled.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

//用于获得整个游戏中角色对于换装结果的评价
[Serializable]
public class CommentDB : MonoBehaviour
{
    public static CommentDB Instance;
    public List<Grade> Grades = new List<Grade>();

    private void Start()
    {
        Instance = this;
    }

    private void OnDisable()
    {
        Instance = null;
    }

    public string GetCommentByGradeType(ScoreGrade type)
    {
        string result = string.Empty;
        Grade grade = Grades.Find(m => m.type == type);
        if (grade != null)
        {
            // The int overload excludes the upper bound, so any one of the grade's comments can be
            // picked.
            int count = UnityEngine.Random.Range(0, grade.comments.Count);
            result = grade.comments[count];
        }

        return result;
    }
}

[Serializable]
public class Grade
{
    public string tag;
    public ScoreGrade type;
    public List<string> comments = new List<string>();
}
