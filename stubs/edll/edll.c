/*
 * Stand-in for the device's native link library (edll.dll), so the program runs without a
 * device. It is a plain stand-in, not the real link: every answer comes from the device script
 * named by the environment variable EDLL_SCRIPT, read afresh on each command.
 *
 * Script format:
 *   @startup      opens the block sent once the link is online
 *   > TEXT        opens the reply block for the command TEXT
 *   other lines   belong to the open block; "[N] text" is sent on channel N, any other on 0
 * A command's block is looked up by the whole command text, then by its first word. Without
 * one the reply is "unknown command: CMD". "cls" calls the clear-screen callback, and
 * "flash PATH" without a block replies with the file's size. Every reply ends with "[FIN]".
 *
 * Built with: gcc -shared -fPIC -o libedll.so edll.c
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef void (*ui_callback)(void);
typedef void (*chatter_callback)(int channel, const char *text);

static ui_callback s_online, s_offline, s_init, s_run, s_shutdown, s_clear_screen,
	s_readerthread_exited;
static chatter_callback s_chatter;

void e_register_ui_online_callback(ui_callback fn) { s_online = fn; }
void e_register_ui_offline_callback(ui_callback fn) { s_offline = fn; }
void e_register_ui_init_callback(ui_callback fn) { s_init = fn; }
void e_register_ui_run_callback(ui_callback fn) { s_run = fn; }
void e_register_ui_shutdown_callback(ui_callback fn) { s_shutdown = fn; }
void e_register_ui_clear_screen_callback(ui_callback fn) { s_clear_screen = fn; }
void e_register_ui_readerthread_exited_callback(ui_callback fn) { s_readerthread_exited = fn; }
void e_register_ui_chatter_callback(chatter_callback fn) { s_chatter = fn; }

static void call(ui_callback fn)
{
	if (fn != NULL)
		fn();
}

static void send_line(int channel, const char *text)
{
	char buffer[4096];

	if (s_chatter == NULL)
		return;
	snprintf(buffer, sizeof buffer, "%s\n", text);
	s_chatter(channel, buffer);
}

static void strip_line_end(char *line)
{
	size_t length = strlen(line);

	while (length > 0 && (line[length - 1] == '\n' || line[length - 1] == '\r'))
		line[--length] = '\0';
}

/* Sends one reply line, on the channel its "[N] " prefix names. */
static void send_reply_line(const char *line)
{
	int channel = 0, used = 0;

	if (sscanf(line, "[%d] %n", &channel, &used) == 1 && used > 0)
		send_line(channel, line + used);
	else
		send_line(0, line);
}

/* Sends the block that the header line `header` opens; returns 0 when the script has none. */
static int send_block(const char *header)
{
	const char *path = getenv("EDLL_SCRIPT");
	char line[4096];
	int inside = 0, found = 0;
	FILE *script;

	if (path == NULL || (script = fopen(path, "r")) == NULL)
		return 0;
	while (fgets(line, sizeof line, script) != NULL) {
		strip_line_end(line);
		if (strncmp(line, "> ", 2) == 0 || strcmp(line, "@startup") == 0) {
			if (found)
				break;
			inside = (strcmp(line, header) == 0);
			found = inside;
		}
		else if (inside) {
			send_reply_line(line);
		}
	}
	fclose(script);
	return found;
}

static void flash(const char *path)
{
	char text[4096];
	FILE *file = fopen(path, "rb");

	if (file == NULL) {
		snprintf(text, sizeof text, "flash: %s: cannot open", path);
	}
	else {
		fseek(file, 0, SEEK_END);
		snprintf(text, sizeof text, "flash: %s: %ld bytes", path, ftell(file));
		fclose(file);
	}
	send_line(0, text);
}

void e_startup(void)
{
	call(s_init);
	call(s_online);
	send_block("@startup");
}

void e_shutdown(void)
{
	call(s_offline);
	call(s_shutdown);
}

void e_execute_command(const char *command)
{
	char header[4096], text[4096];
	size_t word = strcspn(command, " ");

	if (strcmp(command, "cls") == 0) {
		call(s_clear_screen);
	}
	else {
		snprintf(header, sizeof header, "> %s", command);
		if (!send_block(header)) {
			snprintf(header, sizeof header, "> %.*s", (int)word, command);
			if (!send_block(header)) {
				if (strncmp(command, "flash ", 6) == 0) {
					flash(command + 6);
				}
				else {
					snprintf(text, sizeof text, "unknown command: %s", command);
					send_line(0, text);
				}
			}
		}
	}
	send_line(0, "[FIN]");
}
