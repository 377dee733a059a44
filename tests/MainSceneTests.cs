/*
 * Plays the main scene, the Api scene and the end screens through Host commands and direct
 * Engine.Frame calls, against the service that GameTest starts. Most tests call Play, which picks
 * a character, loads MainScene and waits until QuizDB holds questions. Results are read from
 * component fields and from the text in named objects. The last test builds a QuizDB on its own,
 * without loading a scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using Object = UnityEngine.Object;

public class MainSceneTests : GameTest
{
    static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    static Movement Runner => Player.GetComponent<Movement>();
    /// <summary>
    /// True when the Canvas on the object with this name is enabled.
    /// </summary>
    static bool Showing(string canvas) => GameObject.Find(canvas).GetComponent<Canvas>().enabled;

    static void Play()
    {
        // Index 1 selects the second character, so the player appears as Character2(Clone).
        PlayerPrefs.SetInt("selectedCharacter", 1);
        Run("scene MainScene");
        Until(() => Find<QuizDB>().MaxQuestions > 0);
    }

    /// <summary>
    /// Takes the first option button whose answer matches correct; First throws when there is none.
    /// </summary>
    static OptionButton Option(bool correct) => Object.FindObjectsOfType<OptionButton>().First(b => b.option.Correct == correct);
    static string Click(OptionButton button) => "click " + button.gameObject.name;

    [Fact]
    public void RunsWithTheChosenCharacter()
    {
        Play();
        Assert.Equal("Character2(Clone)", Player.name);
        var z = Player.transform.position.z;
        Engine.Frame(0.5f);
        // One half-second frame should move the player speed × 0.5 forward, which is 5 units at
        // the speed of 10 checked elsewhere.
        Assert.Equal(z + 0.5f * Runner.speed, Player.transform.position.z, 3);
        Run("frames 1");
        // The camera stays about 6 units behind the player, within 0.2.
        Assert.Equal(-6, GameObject.Find("Main Camera").transform.position.z - Player.transform.position.z, 0.2);
        var tiles = Find<TileManager>().transform;
        var oldest = tiles.GetChild(0);
        // After a hit and five frames the row still holds 7 tiles, its oldest tile is gone and the
        // newest one lies ahead of the player.
        Run("hit", "frames 5");
        Assert.Equal(7, tiles.childCount);
        Assert.DoesNotContain(oldest, Enumerable.Range(0, 7).Select(tiles.GetChild));
        Assert.True(tiles.GetChild(6).position.z > Player.transform.position.z);
    }

    [Fact]
    public void SpawnsTile3EveryThirdTileAndTile4InItsPlaceBeforeTheBoss()
    {
        Play();
        var tiles = Find<TileManager>().transform;
        string Walk(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Each step places the player 89 units before the last tile's z and runs one
                // frame; the returned string holds the fifth character of each tile's name, which
                // is the digit the patterns test.
                Player.transform.position = new Vector3(0, 0, tiles.GetChild(6).position.z - 89);
                Engine.Frame();
            }
            return string.Concat(Enumerable.Range(0, 7).Select(i => tiles.GetChild(i).gameObject.name[4]));
        }
        // At the start the row reads 0, 0, three of 0 to 2, a 3 and one more; after nine steps the
        // 3s sit at indexes 1 and 4, three tiles apart.
        Assert.Matches("^00[0-2]{3}3[0-2]$", Walk(0));
        Assert.Matches("^[0-2]3[0-2]{2}3[0-2]{2}$", Walk(9));
        Find<QuizDB>().PreStayInBoss = true;
        // With PreStayInBoss set, the next slot that would take a 3 gets a 4; three steps later
        // that 4 is at index 1 and no further 3 or 4 follows.
        Assert.Matches("^[0-2]3[0-2]{2}4[0-2]{2}$", Walk(3));
        Assert.Matches("^[0-2]4[0-2]{5}$", Walk(3));
    }

    [Fact]
    public void LoadsTheQuestions()
    {
        Play();
        var db = Find<QuizDB>();
        Assert.Equal(2, db.m_questionsList.Count);
        Assert.Equal("Boss", Assert.Single(db.m_questionsList_boss).text);
        Assert.Contains(Shown("question"), new[] { "Q1", "Q2", "Q3" });
        Assert.False(Showing("Canvas"));
        Assert.Equal(10, Runner.speed);
    }

    [Fact]
    public void HittingAnObstacleStopsTheRunForTheQuestion()
    {
        Play();
        var tile = GameObject.FindGameObjectWithTag("obstaculo");
        Run("hit");
        Assert.Equal(0, Runner.speed);
        Assert.True(Player.GetComponent<Animator>().GetBool("Choque"));
        // The hit leaves the obstacle tile with no children.
        Assert.Equal(0, tile.transform.childCount);
        Assert.True(Showing("Canvas"));
    }

    [Fact]
    public void AnswersColourTheButtonCostLivesAndTheRunGoesOn()
    {
        Play();
        var question = Shown("question");
        var right = Option(true);
        Run("hit", Click(right));
        Assert.Equal(Color.green, right.GetComponent<Image>().color);
        Assert.Equal("correct", Find<GameManager>().GetComponent<AudioSource>().clip.name);
        Assert.Equal("3", Shown("vidas"));
        // Seventy frames let the delay after an answer run out, so a new question comes and the
        // run resumes at speed 10.
        Run("frames 70");
        Assert.NotEqual(question, Shown("question"));
        Assert.Equal(10, Runner.speed);
        Assert.False(Showing("Canvas"));
        var wrong = Option(false);
        Run("hit", Click(wrong));
        Assert.Equal(Color.red, wrong.GetComponent<Image>().color);
        // The correct answer left the count at 3; the wrong one takes it to 2.
        Assert.Equal("2", Shown("vidas"));
    }

    [Fact]
    public void LosingTheLastLifeLoadsLoseGame()
    {
        Play();
        Find<GameManager>().numVidas = 1;
        Run("hit", Click(Option(false)), "frames 70");
        Assert.Equal("LoseGame", Scene);
        Play();
        Find<GameManager>().numVidas = 1;
        var wrong = Object.FindObjectsOfType<OptionButton>().Where(b => !b.option.Correct).ToArray();
        // Clicking two different wrong options on the same question, with one life left, still
        // ends in LoseGame.
        Run("hit", Click(wrong[0]), Click(wrong[1]), "frames 70");
        Assert.Equal("LoseGame", Scene);
    }

    [Fact]
    public void TheBossQuestionComesLastThenTheWin()
    {
        Play();
        // Three rounds of right answers use up Q1 to Q3, so the boss question follows and the run
        // stays stopped.
        for (int i = 0; i < 3; i++) Run("hit", Click(Option(true)), "frames 70");
        Assert.Equal("Boss", Shown("question"));
        Assert.True(Showing("Canvas"));
        Assert.Equal(0, Runner.speed);
        Run(Click(Option(true)), "frames 70");
        Assert.Equal("WinScene", Scene);
    }

    [Fact]
    public void TheVideoPlaysPausesAndSeeks()
    {
        Play();
        var video = Find<VideoPlayer>();
        Assert.Matches("^https://videos.example/Videos/q[1-3].mp4$", video.url);
        Run("frames 20");
        // The stub finishes preparing on its next Update; the video then waits paused until
        // playPause is clicked.
        Assert.True(video.isPrepared && video.isPaused);
        Run("click playPause", "frames 10");
        Assert.True(video.isPlaying);
        Assert.Equal(video.frame, Find<Slider>().value, 1.0);
        // Pause, type 3 into ProgressBar and seek: the frame jumps to 3 and playback resumes.
        Run("click playPause", "type ProgressBar 3", "click seek");
        Assert.Equal(3, video.frame);
        Assert.True(video.isPlaying);
        // Console output is captured during one answer; Split gives n + 1 parts for n matches, so
        // 2 parts means "buenas noches" was written exactly once.
        var stdout = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        Run("hit", Click(Option(true)), "frames 70");
        Console.SetOut(stdout);
        Assert.Equal(2, log.ToString().Split("buenas noches").Length);
    }

    [Fact]
    public void PauseStopsTheRunAndTheAnswerDelayUntilContinue()
    {
        Play();
        Run("click pause");
        Assert.True(Showing("PauseMenu"));
        var z = Player.transform.position.z;
        Run("frames 10");
        Assert.Equal(z, Player.transform.position.z);
        Run("click continue");
        Assert.False(Showing("PauseMenu"));
        var question = Shown("question");
        // Pausing right after the answer holds the delay: 90 paused frames, more than the 70
        // needed otherwise, leave the same question up.
        Run("hit", Click(Option(true)), "click pause", "frames 90");
        Assert.Equal(question, Shown("question"));
        Run("click continue", "frames 70");
        Assert.NotEqual(question, Shown("question"));
    }

    [Fact]
    public void EndScreensQuitOrPlayAgain()
    {
        var quit = false;
        // The handler stays on the static event after this test.
        Application.quitting += () => quit = true;
        Run("scene LoseGame", "click quit");
        Assert.True(quit);
        // One frame is needed because LoadScene only takes effect at the end of a frame.
        Run("click back", "frames 1");
        Assert.Equal("MainScene", Scene);
    }

    [Fact]
    public void LoadsQuestionClonesFromTheLocalService()
    {
        Run("scene Api");
        var api = Find<GetQuestiosApi>();
        Until(() => api.ListPregntas.Count == 4);
        var questions = api.ListPregntas.Select(o => o.GetComponent<Question>()).ToList();
        Assert.Equal(new[] { "Q1", "Q2", "Q3", "Boss" }, questions.Select(q => q.text));
        Assert.Equal(new[] { "a", "b", "c", "d" }, questions[0].options.Select(o => o.text));
        // These are the positions of the correct option in Q1, Q2, Q3 and Boss, for example d at
        // index 3 for Q3.
        Assert.Equal(new[] { 0, 1, 3, 2 }, questions.Select(q => q.options.FindIndex(o => o.Correct)));
        Assert.All(questions, q => Assert.Single(q.options, o => o.Correct));
    }

    [Fact]
    public void MovesTowardTheTargetAndStopsOnIt()
    {
        Run("scene Api");
        var mover = GameObject.Find("Mover").transform;
        Engine.Frame(1);
        // After one second the mover is at z 2; after ten more it sits exactly on 10 rather than
        // passing it.
        Assert.Equal(2, mover.position.z, 3);
        Engine.Frame(10);
        Assert.Equal(10, mover.position.z);
    }

    [Fact]
    public void QuizDBServesEachNormalQuestionOnceThenTheBossThenNothing()
    {
        // The questions are components on the same object as the QuizDB, with no scene or service
        // involved.
        var db = new GameObject("db").AddComponent<QuizDB>();
        Question Make(string text)
        {
            var q = db.gameObject.AddComponent<Question>();
            q.text = text;
            return q;
        }
        db.m_questionsList.AddRange(new[] { Make("1"), Make("2"), Make("3") });
        db.m_questionsList_boss.Add(Make("boss"));
        var first = db.GetRandomQuestion();
        Assert.False(db.PreStayInBoss);
        var second = db.GetRandomQuestion();
        // PreStayInBoss turns true after the second draw, when only one normal question is left.
        Assert.True(db.PreStayInBoss);
        var third = db.GetRandomQuestion();
        Assert.Equal(new[] { "1", "2", "3" }, new[] { first, second, third }.Select(q => q.text).OrderBy(t => t));
        Assert.False(db.StayInBoss);
        Assert.Equal("boss", db.GetRandomQuestion().text);
        Assert.True(db.StayInBoss);
        // Once the boss has been served, a further draw gives null.
        Assert.Null(db.GetRandomQuestion());
    }
}
