/*
 * One story chapter parsed from JSON: its id, the next chapter's id, and a StoryConfig for each
 * level string, each given this chapter and its index. A next id of -1 marks the final chapter.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

// 剧情章节信息
public class ChapterConfig {
    private int id_;
    private int nextChapterId_;
    private Dictionary<int, StoryConfig> storyDict_ = new Dictionary<int, StoryConfig>();

    public void Init(JsonValue json) {
        id_ = json.Get("id").GetInt();
        nextChapterId_ = json.Get("nextChapterId").GetInt();
        JsonValue levels = json.Get("levels");
        for (int i = 0; i < levels.GetLength(); ++i) {
            // Stories are keyed by array index, so valid GetStory ids run from 0 to
            // GetStoryCount() - 1.
            StoryConfig story = new StoryConfig(this, i, levels.Get(i).GetString());
            storyDict_[i] = story;
        }
    }

    public int Id {
        get { return id_; }
    }

    public int GetNextChapterId() {
        return nextChapterId_;
    }

    public int GetStoryCount() {
        return storyDict_.Count;
    }
    public List<StoryConfig> GetStroys() {
        // Returns a new list, so callers can change it without affecting the chapter.
        return new List<StoryConfig>(storyDict_.Values);
    }
    public StoryConfig GetStory(int id) {
        StoryConfig config = null;
        if (!storyDict_.TryGetValue(id, out config)) {
            Debug.Log("Coundnot find story id :" + id + "in chapter id :" + id_);
        }
        return config;
    }

    public bool IsEndChapter() {
        return nextChapterId_ == -1 ;
    }

}
