/*
 * Only lays out the word predictor's settings controls; no handler is attached here. The controls
 * are internal fields, reachable from the same assembly.
 */
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.WordPredictorBasic
{
    /// <summary>
    /// The settings of the word predictor: the dictionary in use, auto-learning, the learned
    /// words (checked ones are deleted), adding a dictionary file and reinitialising.
    /// </summary>
    public class WordPredictorBasicEditorUC : UserControl
    {
        internal ComboBox DictionaryComboBox;
        internal CheckBox autoLearningCheckbox;
        /// <summary>
        /// Shows the words as a plain list with a check box on each item.
        /// </summary>
        internal ListView WordListView;
        internal Button deleteButton;
        internal Button addNewButton;
        internal Button reinitButton;
        private Label dictionaryLabel;
        private Label wordsLabel;

        public WordPredictorBasicEditorUC()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.dictionaryLabel = new System.Windows.Forms.Label();
            this.DictionaryComboBox = new System.Windows.Forms.ComboBox();
            this.addNewButton = new System.Windows.Forms.Button();
            this.reinitButton = new System.Windows.Forms.Button();
            this.autoLearningCheckbox = new System.Windows.Forms.CheckBox();
            this.wordsLabel = new System.Windows.Forms.Label();
            this.WordListView = new System.Windows.Forms.ListView();
            this.deleteButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // dictionaryLabel
            // 
            this.dictionaryLabel.Location = new System.Drawing.Point(8, 11);
            this.dictionaryLabel.Size = new System.Drawing.Size(70, 20);
            this.dictionaryLabel.Text = "Dictionary";
            // 
            // DictionaryComboBox
            // 
            this.DictionaryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DictionaryComboBox.Location = new System.Drawing.Point(80, 8);
            this.DictionaryComboBox.Size = new System.Drawing.Size(150, 21);
            // 
            // addNewButton
            // 
            this.addNewButton.Location = new System.Drawing.Point(236, 7);
            this.addNewButton.Size = new System.Drawing.Size(80, 23);
            this.addNewButton.Text = "Add file...";
            // 
            // reinitButton
            // 
            this.reinitButton.Location = new System.Drawing.Point(236, 36);
            this.reinitButton.Size = new System.Drawing.Size(80, 23);
            this.reinitButton.Text = "Reinitialise";
            // 
            // autoLearningCheckbox
            // 
            this.autoLearningCheckbox.Location = new System.Drawing.Point(8, 38);
            this.autoLearningCheckbox.Size = new System.Drawing.Size(200, 20);
            this.autoLearningCheckbox.Text = "Learn the words typed";
            // 
            // wordsLabel
            // 
            this.wordsLabel.Location = new System.Drawing.Point(8, 66);
            this.wordsLabel.Size = new System.Drawing.Size(200, 20);
            this.wordsLabel.Text = "Learned words";
            // 
            // WordListView
            // 
            this.WordListView.CheckBoxes = true;
            this.WordListView.Location = new System.Drawing.Point(8, 88);
            this.WordListView.Size = new System.Drawing.Size(222, 150);
            this.WordListView.View = System.Windows.Forms.View.List;
            // 
            // deleteButton
            // 
            this.deleteButton.Location = new System.Drawing.Point(236, 88);
            this.deleteButton.Size = new System.Drawing.Size(80, 23);
            this.deleteButton.Text = "Delete";
            // 
            // WordPredictorBasicEditorUC
            // 
            this.Controls.Add(this.dictionaryLabel);
            this.Controls.Add(this.DictionaryComboBox);
            this.Controls.Add(this.addNewButton);
            this.Controls.Add(this.reinitButton);
            this.Controls.Add(this.autoLearningCheckbox);
            this.Controls.Add(this.wordsLabel);
            this.Controls.Add(this.WordListView);
            this.Controls.Add(this.deleteButton);
            this.Size = new System.Drawing.Size(324, 246);
            this.ResumeLayout(false);
        }
    }
}
