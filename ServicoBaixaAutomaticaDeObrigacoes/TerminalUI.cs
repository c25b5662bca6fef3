/*
 * Shows log lines in a window and puts its icon in the tray. Any thread can append lines through
 * AdicionarItemListBox, and activating the window selects the newest line.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ServicoBaixaAutomaticaDeObrigacoes
{
    public partial class TerminalUI : Form
    {
        public TerminalUI()
        {
            InitializeComponent();

            // The window is 20 pixels larger than the list in each dimension, so the designer's
            // 1061 by 532 list gives 1081 by 552.
            this.Size = new System.Drawing.Size(
                linhasLog.Width + 20,
                linhasLog.Height + 20
            );

            this.iconeNotificacao.Text = "Baixador Automático";
            this.iconeNotificacao.Icon = this.Icon;
        }

        private void TerminalUI_Load(object sender, EventArgs e)
        {
            string versao = Aplicacao.ObterNumeroVersao(false);

            this.Text = this.Text + " :: Versão " + versao;
        }

        public void AdicionarItemListBox(string item)
        {
            // Calls from other threads rerun on the UI thread, and Invoke blocks the caller until
            // the line is added.
            if (linhasLog.InvokeRequired)
            {
                linhasLog.Invoke(new MethodInvoker(() => AdicionarItemListBox(item)));
                return;
            }

            linhasLog.Items.Add(item);
        }

        private void SalvarLog()
        {

        }

        private void TerminalUI_FormClosed(object sender, FormClosedEventArgs e)
        {
            SalvarLog();
        }

        private void TerminalUI_Activated(object sender, EventArgs e)
        {
            // With no items this sets -1, which clears the selection.
            this.linhasLog.SelectedIndex = this.linhasLog.Items.Count - 1;
        }
    }
}
