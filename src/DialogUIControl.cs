using System;
using UnityEngine;

/// <summary>
/// Message dialog: a connection failure with what to do once it closes, or a rules text.
/// </summary>
public class DialogUIControl : BaseWin {
	public UILabel contentLabel;
	Action _onClose;

	public void ShowConnectFail (string text, Action onClose) {
		contentLabel.text = text;
		_onClose = onClose;
	}

	public void ShowGuiZe (string key) {
		string text;
		GlobalText.GuiZeText.TryGetValue (key, out text);
		contentLabel.text = text;
		_onClose = null;
	}

	public override void CloseOwn () {
		base.CloseOwn ();
		Action onClose = _onClose;
		_onClose = null;
		if (onClose != null)
			onClose ();
	}
}
