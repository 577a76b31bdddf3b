namespace DormeDex.Models;

/// <summary>
/// Reply of a submission: success and the message to show.
/// </summary>
public class SurveySubmissionResult
{
    public bool success { get; set; }
    public string values { get; set; }
}

/// <summary>
/// Answers of a survey as sent on submit.
/// </summary>
public class SubmitSurveyRequest
{
    public string paxtoken { get; set; }
    public string programcode { get; set; }
    public List<AnsweredChoiceList> questionChoiceList { get; set; }
    public string languageId { get; set; }
    public string surveyId { get; set; }
}

/// <summary>
/// Sub questions of a survey, each with its choices.
/// </summary>
public class QuestionList
{
    public List<SurveyQuestion> questionList { get; set; }
}

public class Terms
{
    public bool success { get; set; }
    public TermsContent values { get; set; }
}

/// <summary>
/// Program content, one HTML block a tab.
/// </summary>
public class TermsContent
{
    public string content1 { get; set; }
    public string content2 { get; set; }
    public string content3 { get; set; }
    public string content4 { get; set; }
}
