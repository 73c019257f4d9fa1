namespace BlazorApp1.Components
{
	//EditableLabel already edits in a growing textarea: same parameters, same editing
	public class EditableTextArea : EditableLabel
	{
	}
}
