// Stand-in for the studio's sharing service e-mail (EmailData): what SharingManager.SendEmail sends.
using UnityEngine;

public class EmailData
{
	public Texture2D ImageAttachment { get; set; }
	public string Subject { get; set; }
	public string Body { get; set; }
	public bool IsHtml { get; set; }
}
