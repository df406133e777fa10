/*
 * Plain dialogue data: a conversation holds sentences, each pointing by index to a next
 * conversation, plus a list of parent conversations.
 */
using System.Collections.Generic;
using UnityEngine;

public class Conversation {
	public string str;
	public List<Sentence> senList = new List<Sentence>();
	public List<Conversation> father = new List<Conversation>();
}

public class Sentence
{
    public string str;
    public int nextConversation;
}
